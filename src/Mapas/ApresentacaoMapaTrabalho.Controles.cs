/*
 * Builds and runs the work-map screen in code. InitializeComponent loads the XAML, adds styles and
 * creates the control tree: side expanders, sensor and calculation-type combos, legends, the 3D
 * map, two split panes and a loading overlay. Inicializar must run after it and after
 * ModeloApresentacao is set; it sizes the panes and creates the Trabalho, Operador and Tipos de
 * Cálculo combos from the presentation model. Combo_SelectionChanged serves several combos and
 * picks its work by caption: it sends sensor commands, filters the working devices, refreshes the
 * map and legends, and rebuilds the per-equipment combos in PanelGeralTrabalho. The button
 * handlers zoom, validate and apply the Selecionar choice, and toggle the two panes.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Markup.Xaml;
using Avalonia.Controls.Presenters;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Styling;
using Avalonia.VisualTree;
using Solribex.Apresentacao.Avalonia.Preview;
using Solribex.Apresentacao.Avalonia.Inputs;
using Solribex.Apresentacao.Avalonia.PopUp.LoadingBar;
using Solribex.Apresentacao.Avalonia.Calendars.CalendarDatePickers;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Mapas;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Models;
using Solribex.Maquina.Agromapas.Apresentacao.Componentes;
using Avalonia;
using System;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Media;
using System.Collections.Generic;
using Solribex.Maquina.Apresentacao.ApresentacaoLoginAvalonia.Mapas;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.EnumUser;
using Avalonia.Threading;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.Sensor;
using System.Collections.ObjectModel;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Sensor;
using Solribex.Maquina.Agromapas.ModeloApresentacao.User;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.Trabalho;
using Solribex.Maquina.Mensagens.Maquina.Cadastro.Operador;
using Solribex.Maquina.Cadastro.Mapas3D.Avalonia;
using System.Diagnostics;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.Indicador;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.Alarme;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.LogMensagens;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.EnumSensor;
using Solribex.Apresentacao.Avalonia;
using ShapePath = Avalonia.Controls.Shapes.Path;

namespace Solribex.Maquina.Agromapas.Apresentacao.Mapas
{
    public partial class ApresentacaoMapaTrabalho
    {
        /// <summary>
        /// These fields hold non-null values only after InitializeComponent has run, and
        /// Inicializar and every handler rely on that. ComboTrabalho, ComboOperador and
        /// ComboTipoCalculo are assigned only in Inicializar, so they stay unset until it runs.
        /// </summary>
        private VLoadingBar VLoadingBar = null!;
        private SplitView OutsidePanel = null!;
        private Expander ExpanderPeriodo = null!;
        private Expander ExpanderVeiculos = null!;
        private Expander ExpanderLegenda = null!;
        private Expander ExpanderTrabalho = null!;
        private Expander ExpanderIndicadores = null!;
        private Expander ExpanderAlarmes = null!;
        private VCalendarDatePicker DataInicial = null!;
        private VCalendarDatePicker DataFinal = null!;
        private SplitView InsidePanel = null!;
        private ScrollViewer Console = null!;
        private ListBox ConsoleMessages = null!;
        private Mapa3DComponent Mapa3D = null!;
        private PathIcon RightIcon = null!;
        private PathIcon LeftIcon = null!;
        private StackPanel PanelGeralTrabalho = null!;
        private StackPanel PanelTrabalho = null!;
        private StackPanel PanelUsuariosTrabalho = null!;
        private VComboBox ComboTrabalho = null!;
        private VComboBox ComboOperador = null!;
        private VComboBox ComboTipoCalculo = null!;
        private LegendasVeiculos LegendasSensor = null!;
        private Componentes.LegendasFertil LegendasFertil = null!;
        /// <summary>
        /// Combo_SelectionChanged replaces this list with the latest sensor selection on each
        /// sensor-combo change.
        /// </summary>
        private List<Sensor.Sensor> SensoresSelecionados = [];

        /// <summary>
        /// Loads the XAML first, because the item templates read below through this.Resources come
        /// from it. The added styles give ButtonWhite buttons a hover background, give ButtonWhite
        /// toggle buttons a checked background too, and swap two icons inside toggle buttons,
        /// showing Hand when unchecked and HandDrag when checked. Each named control is registered
        /// in a new NameScope, which is set on this control and completed last. Most inputs bind
        /// IsEnabled to !Carregando, and the left pane opens only while Carregando is false. The
        /// whole 1920x1080 layout sits in a Viewbox inside VLoadingBar, which becomes Content and
        /// is shown while Carregando is true.
        /// </summary>
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
            this.Styles.Add(new Style(x => x.OfType<ListBoxItem>())
            {
                Setters = { new Setter(TemplatedControl.PaddingProperty, new Thickness(0)) }
            });
            this.Styles.Add(new Style(x => x.OfType<Button>().Class("ButtonWhite"))
            {
                Setters = { new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFFFF")) },
                Children =
                {
                    new Style(x => x.Nesting().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
                    {
                        Setters = { new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#FFAAAAAA")) }
                    }
                }
            });
            this.Styles.Add(new Style(x => x.OfType<ToggleButton>().Class("ButtonWhite"))
            {
                Setters = { new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFFFF")) },
                Children =
                {
                    new Style(x => x.Nesting().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
                    {
                        Setters = { new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#FFAAAAAA")) }
                    },
                    new Style(x => x.Nesting().Class(":checked").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
                    {
                        Setters = { new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#FFCC323C")) }
                    }
                }
            });
            this.Styles.Add(new Style(x => x.OfType<ToggleButton>().Descendant().OfType<PathIcon>().Class("HandDrag"))
            {
                Setters = { new Setter(IsVisibleProperty, false) }
            });
            this.Styles.Add(new Style(x => x.OfType<ToggleButton>().Class(":checked").Descendant().OfType<PathIcon>().Class("HandDrag"))
            {
                Setters = { new Setter(IsVisibleProperty, true) }
            });
            this.Styles.Add(new Style(x => x.OfType<ToggleButton>().Descendant().OfType<PathIcon>().Class("Hand"))
            {
                Setters = { new Setter(IsVisibleProperty, true) }
            });
            this.Styles.Add(new Style(x => x.OfType<ToggleButton>().Class(":checked").Descendant().OfType<PathIcon>().Class("Hand"))
            {
                Setters = { new Setter(IsVisibleProperty, false) }
            });

            var escopoNomes = new NameScope();

            this.DataInicial = new VCalendarDatePicker
            {
                Name = "DataInicial",
                Margin = new Thickness(0, -7, 0, 0),
                VerticalAlignment = VerticalAlignment.Top,
                BorderBrush = Brush.Parse("#FF93989E"),
                CustomDateFormatString = "d/MM/yyyy",
                DisplayDateStart = new DateTime(2001, 1, 1),
                [!IsEnabledProperty] = new Binding("!Carregando"),
                [!CalendarDatePicker.SelectedDateProperty] = new Binding("DataIncial") { StringFormat = "dd/MM/yyyy" },
                SelectedDateFormat = CalendarDatePickerFormat.Custom,
                VCalendarIconHeight = 0,
                VCalendarIconWidth = 0,
                VDescriptionBackground = Brush.Parse("#FFFFFFFF"),
                VDescriptionFontSize = 16,
                VDescriptionForeground = Brush.Parse("#FF93989E"),
                VDescriptionText = "Data Inicial",
                VTextBoxBorderBrush = Brush.Parse("#FF93989E"),
                VTextBoxHeight = 50,
                VTextBoxWidth = 110,
            };
            escopoNomes.Register("DataInicial", this.DataInicial);

            this.DataFinal = new VCalendarDatePicker
            {
                Name = "DataFinal",
                Margin = new Thickness(-10, -7, 0, 0),
                VerticalAlignment = VerticalAlignment.Top,
                BorderBrush = Brush.Parse("#FF93989E"),
                CustomDateFormatString = "d/MM/yyyy",
                DisplayDateStart = new DateTime(2001, 1, 1),
                [!IsEnabledProperty] = new Binding("!Carregando"),
                [!CalendarDatePicker.SelectedDateProperty] = new Binding("DataFinal") { StringFormat = "dd/MM/yyyy" },
                SelectedDateFormat = CalendarDatePickerFormat.Custom,
                VButtonBorderBrushPointerOver = Brush.Parse("#FF93989E"),
                VCalendarIconHeight = 0,
                VCalendarIconWidth = 0,
                VDescriptionBackground = Brush.Parse("#FFFFFFFF"),
                VDescriptionFontSize = 16,
                VDescriptionForeground = Brush.Parse("#FF93989E"),
                VDescriptionText = "Data Final",
                VTextBoxBorderBrush = Brush.Parse("#FF93989E"),
                VTextBoxBorderBrushPointOver = Brush.Parse("#FF93989E"),
                VTextBoxHeight = 50,
                VTextBoxWidth = 110,
            };
            escopoNomes.Register("DataFinal", this.DataFinal);

            this.ExpanderPeriodo = new Expander
            {
                Name = "ExpanderPeriodo",
                HorizontalAlignment = HorizontalAlignment.Stretch,
                IsExpanded = true,
                Header = new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Children =
                    {
                        new ShapePath { Data = ObterGeometria("Calendar"), Fill = Brush.Parse("#FFE20613") },
                        new Label { Content = "Periodo" },
                    }
                },
                Content = new StackPanel
                {
                    Children =
                    {
                        new StackPanel
                        {
                            Margin = new Thickness(0, 0, 0, 10),
                            Orientation = Orientation.Horizontal,
                            Children =
                            {
                                new StackPanel
                                {
                                    Margin = new Thickness(0, 0, 10, 0),
                                    Orientation = Orientation.Horizontal,
                                    Children = { this.DataInicial, this.DataFinal }
                                }
                            }
                        },
                        new ScrollViewer
                        {
                            MaxHeight = 250,
                            Content = new ListBox
                            {
                                [!IsEnabledProperty] = new Binding("!Carregando"),
                                [!ItemsControl.ItemsSourceProperty] = new Binding("Periodos"),
                                ItemTemplate = (IDataTemplate)this.Resources["TemplateSelecao"]!,
                            }
                        }
                    }
                }
            };
            escopoNomes.Register("ExpanderPeriodo", this.ExpanderPeriodo);

            this.ExpanderVeiculos = new Expander
            {
                Name = "ExpanderVeiculos",
                HorizontalAlignment = HorizontalAlignment.Stretch,
                IsExpanded = false,
                Header = new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Children =
                    {
                        new ShapePath { Data = ObterGeometria("Tractor"), Fill = Brush.Parse("#FFE20613") },
                        new Label { Content = "Veiculos" },
                    }
                },
                Content = new ScrollViewer
                {
                    MaxHeight = 250,
                    Content = new ListBox
                    {
                        [!IsEnabledProperty] = new Binding("!Carregando"),
                        [!ItemsControl.ItemsSourceProperty] = new Binding("Veiculos"),
                        ItemTemplate = (IDataTemplate)this.Resources["TemplateModoAmostragem"]!,
                    }
                }
            };
            escopoNomes.Register("ExpanderVeiculos", this.ExpanderVeiculos);

            var comboSensores = new VComboBox
            {
                Margin = new Thickness(5, 5, 5, 0),
                HorizontalAlignment = HorizontalAlignment.Center,
                Background = Brush.Parse("#FFFFFFFF"),
                BorderBrush = Brush.Parse("#FF93989E"),
                Foreground = Brush.Parse("#FF000000"),
                [!IsEnabledProperty] = new Binding("!Carregando"),
                [!ItemsControl.ItemsSourceProperty] = new Binding("Sensores"),
                MaxDropDownHeight = 150,
                PlaceholderForeground = Brush.Parse("#FFF0F0F0"),
                PlaceholderText = "Selecione",
                [!SelectingItemsControl.SelectedItemProperty] = new Binding("SensorSelecionado") { Mode = BindingMode.TwoWay },
                VContentFontSize = 14,
                VDescriptionBackground = Brush.Parse("#FFFFFFFF"),
                VDescriptionFontSize = 16,
                VDescriptionForeground = Brush.Parse("#FF93989E"),
                VDescriptionText = "Sensores",
                VDropdownOpenBorderBackground = Brush.Parse("#FFFFFFFF"),
                VHeight = 50,
                VIsDescriptionVisible = true,
                VListBorderBackground = Brush.Parse("#FFFFFFFF"),
                VPrincipalBorderBackground = Brush.Parse("#FFFFFFFF"),
                VWidth = 250,
            };
            comboSensores.SelectionChanged += this.Combo_SelectionChanged;

            var comboTiposCalculo = new VComboBox
            {
                Margin = new Thickness(5, 2, 5, 0),
                HorizontalAlignment = HorizontalAlignment.Center,
                Background = Brush.Parse("#FFFFFFFF"),
                BorderBrush = Brush.Parse("#FF93989E"),
                Foreground = Brush.Parse("#FF000000"),
                [!IsEnabledProperty] = new Binding("!Carregando"),
                [!ItemsControl.ItemsSourceProperty] = new Binding("TiposCalculo"),
                MaxDropDownHeight = 150,
                PlaceholderForeground = Brush.Parse("#FFF0F0F0"),
                PlaceholderText = "Selecione",
                [!SelectingItemsControl.SelectedItemProperty] = new Binding("TipoCalculoSelecionado") { Mode = BindingMode.TwoWay },
                VContentFontSize = 14,
                VDescriptionBackground = Brush.Parse("#FFFFFFFF"),
                VDescriptionFontSize = 16,
                VDescriptionForeground = Brush.Parse("#FF93989E"),
                VDescriptionText = "Tipos de Cálculo",
                VDropdownOpenBorderBackground = Brush.Parse("#FFFFFFFF"),
                VHeight = 50,
                VIsDescriptionVisible = true,
                VListBorderBackground = Brush.Parse("#FFFFFFFF"),
                VPrincipalBorderBackground = Brush.Parse("#FFFFFFFF"),
                VWidth = 250,
            };
            comboTiposCalculo.SelectionChanged += this.Combo_SelectionChanged;

            this.ExpanderLegenda = new Expander
            {
                Name = "ExpanderLegenda",
                HorizontalAlignment = HorizontalAlignment.Stretch,
                IsExpanded = false,
                Header = new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Children =
                    {
                        new ShapePath { Data = ObterGeometria("Legend"), Stroke = Brush.Parse("#FFE20613"), StrokeThickness = 1.5 },
                        new Label { Content = "Legenda" },
                    }
                },
                Content = new StackPanel
                {
                    Children =
                    {
                        comboSensores,
                        comboTiposCalculo,
                        (this.LegendasSensor = new LegendasVeiculos
                        {
                            [!IsVisibleProperty] = new Binding("LegendaVeiculosVisivel"),
                            [!LegendasVeiculos.ListaDadosProperty] = new Binding("ListaLegenda") { Mode = BindingMode.TwoWay },
                            [!LegendasVeiculos.PercentualVisivelProperty] = new Binding("PercentualVisivel"),
                            [!LegendasVeiculos.TipoDesvioProperty] = new Binding("TipoDesvio") { Mode = BindingMode.TwoWay },
                            [!LegendasVeiculos.Titulo01Property] = new Binding("Titulo01"),
                            [!LegendasVeiculos.Titulo02Property] = new Binding("Titulo02"),
                            [!LegendasVeiculos.Titulo03Property] = new Binding("Titulo03"),
                        }),
                        (this.LegendasFertil = new Componentes.LegendasFertil
                        {
                            [!IsVisibleProperty] = new Binding("LegendaFertilVisivel"),
                            [!Componentes.LegendasFertil.ListaDadosProperty] = new Binding("ListaLegenda") { Mode = BindingMode.TwoWay },
                            [!Componentes.LegendasFertil.PercentualVisivelProperty] = new Binding("PercentualVisivel"),
                            [!Componentes.LegendasFertil.TipoDesvioProperty] = new Binding("TipoDesvio") { Mode = BindingMode.TwoWay },
                            [!Componentes.LegendasFertil.Titulo01Property] = new Binding("Titulo01"),
                            [!Componentes.LegendasFertil.Titulo02Property] = new Binding("Titulo02"),
                            [!Componentes.LegendasFertil.Titulo03Property] = new Binding("Titulo03"),
                        }),
                    }
                }
            };
            escopoNomes.Register("ExpanderLegenda", this.ExpanderLegenda);

            this.PanelTrabalho = new StackPanel();
            this.PanelUsuariosTrabalho = new StackPanel();
            var botaoSelecionar = new Button { Margin = new Thickness(5), HorizontalAlignment = HorizontalAlignment.Center, Content = "Selecionar" };
            botaoSelecionar.Click += this.Button_Click_Selecionar;
            this.PanelGeralTrabalho = new StackPanel { Children = { this.PanelTrabalho, this.PanelUsuariosTrabalho, botaoSelecionar } };

            this.ExpanderTrabalho = new Expander
            {
                Name = "ExpanderTrabalho",
                HorizontalAlignment = HorizontalAlignment.Stretch,
                IsExpanded = false,
                Header = new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Children =
                    {
                        new ShapePath { Data = ObterGeometria("Work"), Fill = Brush.Parse("#FFE20613") },
                        new Label { Content = "Trabalho" },
                    }
                },
                Content = new StackPanel { Children = { new ListBox
                {
                    [!IsEnabledProperty] = new Binding("!Carregando"),
                    [!ItemsControl.ItemsSourceProperty] = new Binding("Trabalhos"),
                    ItemTemplate = (IDataTemplate)this.Resources["TemplateTalhao"]!,
                }, this.PanelGeralTrabalho } }
            };
            escopoNomes.Register("ExpanderTrabalho", this.ExpanderTrabalho);

            this.ExpanderIndicadores = new Expander
            {
                Name = "ExpanderIndicadores",
                HorizontalAlignment = HorizontalAlignment.Stretch,
                IsExpanded = false,
                Header = "Indicadores",
                Content = new ListBox
                {
                    [!ItemsControl.ItemsSourceProperty] = new Binding("Indicadores"),
                    ItemTemplate = (IDataTemplate)this.Resources["TemplateStatus"]!,
                }
            };
            escopoNomes.Register("ExpanderIndicadores", this.ExpanderIndicadores);

            this.ExpanderAlarmes = new Expander
            {
                Name = "ExpanderAlarmes",
                Padding = new Thickness(0),
                HorizontalAlignment = HorizontalAlignment.Stretch,
                IsExpanded = false,
                Header = "Alarmes",
                Content = new ScrollViewer
                {
                    MaxHeight = 250,
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                    Content = new ListBox
                    {
                        [!IsEnabledProperty] = new Binding("!Carregando"),
                        [!ItemsControl.ItemsSourceProperty] = new Binding("Alarmes") { Mode = BindingMode.TwoWay },
                        ItemTemplate = new FuncDataTemplate<object>((_, _) => CriarItemAlarme()),
                    }
                }
            };
            escopoNomes.Register("ExpanderAlarmes", this.ExpanderAlarmes);

            this.ConsoleMessages = new ListBox
            {
                Name = "ConsoleMessages",
                [!ItemsControl.ItemsSourceProperty] = new Binding("MensagensConsole"),
                ItemTemplate = new FuncDataTemplate<object>((_, _) => CriarItemTexto()),
            };
            escopoNomes.Register("ConsoleMessages", this.ConsoleMessages);

            this.Console = new ScrollViewer
            {
                Name = "Console",
                Height = 250,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Visible,
                Content = this.ConsoleMessages,
            };
            escopoNomes.Register("Console", this.Console);

            this.Mapa3D = new Mapa3DComponent
            {
                Name = "Mapa3D",
                [!Mapa3DComponent.DispositivosTrabalhandoPorAplicacaoProperty] = new Binding("DispositivosTrabalhandoPorAplicacao"),
            };
            escopoNomes.Register("Mapa3D", this.Mapa3D);

            this.RightIcon = new PathIcon
            {
                Name = "RightIcon",
                Width = 25,
                Height = 25,
                Data = ObterGeometria("OpenToLeft"),
                RenderTransform = new TransformGroup { Children = { new ScaleTransform(-1, 1) } },
            };
            escopoNomes.Register("RightIcon", this.RightIcon);

            this.LeftIcon = new PathIcon
            {
                Name = "LeftIcon",
                Width = 25,
                Height = 25,
                Data = ObterGeometria("OpenToLeft"),
                RenderTransform = new TransformGroup { Children = { new ScaleTransform(1, 1) } },
            };
            escopoNomes.Register("LeftIcon", this.LeftIcon);

            var botaoMenuDireito = new Button
            {
                Width = 50,
                Height = 50,
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Center,
                Classes = { "ButtonWhite" },
                CornerRadius = new CornerRadius(10, 0, 0, 10),
                Content = this.RightIcon,
            };
            botaoMenuDireito.Click += this.Button_Click_Open_Right_Menu;

            var botaoMenuEsquerdo = new Button
            {
                Width = 50,
                Height = 50,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Classes = { "ButtonWhite" },
                CornerRadius = new CornerRadius(0, 10, 10, 0),
                Content = this.LeftIcon,
            };
            botaoMenuEsquerdo.Click += this.Button_Click_Open_Left_Menu;

            var botaoZoomIn = new Button
            {
                Width = 50,
                Height = 50,
                Classes = { "ButtonWhite" },
                [!IsEnabledProperty] = new Binding("!Carregando"),
                Content = new PathIcon { Data = ObterGeometria("ZoomIn") },
            };
            botaoZoomIn.Click += this.Button_Click_ZooIn;

            var botaoZoomOut = new Button
            {
                Width = 50,
                Height = 50,
                Classes = { "ButtonWhite" },
                [!IsEnabledProperty] = new Binding("!Carregando"),
                Content = new PathIcon { Data = ObterGeometria("ZoomOut") },
            };
            botaoZoomOut.Click += this.Button_Click_ZooOut;

            this.InsidePanel = new SplitView
            {
                Name = "InsidePanel",
                DisplayMode = SplitViewDisplayMode.Inline,
                IsPaneOpen = true,
                OpenPaneLength = 325,
                PanePlacement = SplitViewPanePlacement.Right,
                Pane = new ScrollViewer
                {
                    Content = new StackPanel
                    {
                        Children =
                        {
                            this.ExpanderIndicadores,
                            this.ExpanderAlarmes,
                            new Expander
                            {
                                Padding = new Thickness(0),
                                HorizontalAlignment = HorizontalAlignment.Stretch,
                                IsExpanded = true,
                                Header = "Console",
                                Content = this.Console,
                            }
                        }
                    }
                },
                Content = new Panel
                {
                    Background = Brush.Parse("#FF000000"),
                    Children =
                    {
                        this.Mapa3D,
                        botaoMenuDireito,
                        botaoMenuEsquerdo,
                        new StackPanel
                        {
                            Margin = new Thickness(10),
                            HorizontalAlignment = HorizontalAlignment.Right,
                            VerticalAlignment = VerticalAlignment.Bottom,
                            Spacing = 10,
                            Children =
                            {
                                botaoZoomIn,
                                botaoZoomOut,
                                new ToggleButton
                                {
                                    Width = 50,
                                    Height = 50,
                                    Classes = { "ButtonWhite" },
                                    IsChecked = false,
                                    [!Button.CommandProperty] = new Binding("ComandoChangePerspective"),
                                    Content = new Panel
                                    {
                                        Children =
                                        {
                                            new PathIcon { Classes = { "Hand" }, Data = ObterGeometria("Hand") },
                                            new PathIcon { Classes = { "HandDrag" }, Data = ObterGeometria("HandDrag"), Foreground = Brush.Parse("#FFFFFFFF") },
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };
            escopoNomes.Register("InsidePanel", this.InsidePanel);

            this.OutsidePanel = new SplitView
            {
                Name = "OutsidePanel",
                CompactPaneLength = 0,
                DisplayMode = SplitViewDisplayMode.Inline,
                [!SplitView.IsPaneOpenProperty] = new Binding("!Carregando"),
                OpenPaneLength = 300,
                Pane = new ScrollViewer
                {
                    Content = new StackPanel
                    {
                        Margin = new Thickness(0),
                        Children =
                        {
                            new Panel
                            {
                                Width = 320,
                                Height = 50,
                                Background = Brush.Parse("#FFFFFFFF"),
                                Children =
                                {
                                    new PathIcon
                                    {
                                        Width = 129.33,
                                        Height = 19,
                                        HorizontalAlignment = HorizontalAlignment.Center,
                                        VerticalAlignment = VerticalAlignment.Center,
                                        Data = ObterGeometria("Solribex"),
                                        Foreground = Brush.Parse("#FFE41916"),
                                    }
                                }
                            },
                            this.ExpanderPeriodo,
                            this.ExpanderVeiculos,
                            this.ExpanderLegenda,
                            this.ExpanderTrabalho,
                            new StackPanel
                            {
                                Margin = new Thickness(0, 10, 0, 0),
                                HorizontalAlignment = HorizontalAlignment.Center,
                                Orientation = Orientation.Horizontal,
                                Children =
                                {
                                    new Button
                                    {
                                        Width = 84,
                                        Height = 48,
                                        HorizontalAlignment = HorizontalAlignment.Center,
                                        VerticalAlignment = VerticalAlignment.Center,
                                        Background = Brush.Parse("#4DFFC140"),
                                        [!Button.CommandProperty] = new Binding("VoltarCommand"),
                                        CornerRadius = new CornerRadius(8),
                                        [!IsEnabledProperty] = new Binding("!Carregando"),
                                        Content = new TextBlock
                                        {
                                            HorizontalAlignment = HorizontalAlignment.Center,
                                            VerticalAlignment = VerticalAlignment.Center,
                                            Text = "Voltar",
                                        }
                                    }
                                }
                            }
                        }
                    }
                },
                Content = new Grid
                {
                    Children = { this.InsidePanel }
                }
            };
            escopoNomes.Register("OutsidePanel", this.OutsidePanel);

            var barraSuperior = new StackPanel
            {
                Width = 1920,
                Height = 64,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Background = Brush.Parse("#FFFFFFFF"),
                Orientation = Orientation.Horizontal,
                Children =
                {
                    new Button
                    {
                        Margin = new Thickness(32, 0, 0, 0),
                        Background = Brush.Parse("#00FFFFFF"),
                        BorderThickness = new Thickness(0),
                        [!Button.CommandProperty] = new Binding("VoltarCommand"),
                        Content = "Selecionar Trabalho",
                        FontSize = 15,
                        FontWeight = FontWeight.Bold,
                        Foreground = Brush.Parse("#FF000000"),
                    },
                    new TextBlock
                    {
                        Margin = new Thickness(0, 18, 0, 0),
                        FontSize = 20,
                        Foreground = Brush.Parse("#FFD1D5DB"),
                        Text = "/ ",
                    },
                    new TextBlock
                    {
                        Margin = new Thickness(5, 22, 0, 0),
                        FontSize = 14,
                        FontWeight = FontWeight.Bold,
                        Foreground = Brush.Parse("#FFFF575D"),
                        Text = "Mapa Trabalho",
                    },
                    new Button
                    {
                        Width = 84,
                        Height = 48,
                        Margin = new Thickness(1300, 4, 6, 0),
                        HorizontalAlignment = HorizontalAlignment.Right,
                        VerticalAlignment = VerticalAlignment.Center,
                        Background = Brush.Parse("#4DFFC140"),
                        [!Button.CommandProperty] = new Binding("VoltarCommand"),
                        CornerRadius = new CornerRadius(8),
                        [!IsEnabledProperty] = new Binding("!Carregando"),
                        Content = new TextBlock
                        {
                            HorizontalAlignment = HorizontalAlignment.Center,
                            VerticalAlignment = VerticalAlignment.Center,
                            Text = "Voltar",
                        }
                    }
                }
            };
            Grid.SetColumn(barraSuperior, 1);

            var linhaSuperior = new Grid { Children = { barraSuperior } };
            Grid.SetRow(linhaSuperior, 0);

            var linhaMapa = new Grid { Children = { this.OutsidePanel } };
            Grid.SetRow(linhaMapa, 1);

            this.VLoadingBar = new VLoadingBar
            {
                Name = "VLoadingBar",
                Identifier = "VLoadingBarMapa",
                VBorderColor = Brush.Parse("#AFFF5F49"),
                VBorderCornerRadius = new CornerRadius(8),
                VBorderHeight = 90,
                VBorderPadding = new Thickness(4),
                VBorderWidth = 350,
                VIsTitleActive = true,
                [!VLoadingBar.VIsVisibleProperty] = new Binding("Carregando"),
                VOverlayColor = Brush.Parse("#FF000000"),
                VOverlayOpacity = 0.45,
                VProgressBarCornerRadius = new Thickness(2),
                VProgressBarForeground = Brush.Parse("#FF000080"),
                VProgressBarHeight = 30,
                VProgressBarMargin = new Thickness(0),
                VProgressBarWidth = 200,
                VProgressBarbackground = Brush.Parse("#AFFF5F49"),
                VTextFontFamily = new FontFamily("Roboto"),
                VTitleText = "Processando...",
                VTitleTextFontSize = 20,
                VTitleTextFontWeight = FontWeight.Bold,
                VTitleTextForeground = Brush.Parse("#FFFFFFFF"),
                Content = new Viewbox
                {
                    Margin = new Thickness(0),
                    Stretch = Stretch.Fill,
                    StretchDirection = StretchDirection.Both,
                    Child = new Panel
                    {
                        Width = 1920,
                        Height = 1080,
                        Children =
                        {
                            new Grid
                            {
                                ColumnDefinitions = new ColumnDefinitions("1920"),
                                RowDefinitions = new RowDefinitions("64,1016"),
                                Children = { linhaSuperior, linhaMapa }
                            }
                        }
                    }
                }
            };
            escopoNomes.Register("VLoadingBar", this.VLoadingBar);

            this.Content = this.VLoadingBar;

            NameScope.SetNameScope(this, escopoNomes);
            escopoNomes.Complete();
        }

        /// <summary>
        /// Returns the Geometry for a resource key, or null when neither lookup finds one or the
        /// value found is not a Geometry.
        /// </summary>
        private Geometry? ObterGeometria(string chave)
        {
            // TryFindResource searches from this control upward. The Application.Current lookup
            // below runs only when that search fails or finds a value of another type.
            if (this.TryFindResource(chave, out object? valor) && valor is Geometry geometria)
                return geometria;

            return Application.Current?.FindResource(chave) as Geometry;
        }

        /// <summary>
        /// Needs ModeloApresentacao with its ApresentacaoMapaMaquina parts, and
        /// ApresentacaoManagerLayoutMaquina.ComboTrabalhoOperador, to be set beforehand. The
        /// null-forgiving accesses below throw otherwise.
        /// </summary>
        public void Inicializar()
        {
            this.VLoadingBar.VIsVisible = false;


            // Inicializa os ícones na posição "closed" para o SizeChanged capturar corretamente
            RightIcon.RenderTransform = new ScaleTransform(1, 1); // Posição inicial fechada
            // These transforms are the reverse of the ones set in InitializeComponent. The menu
            // handlers flip them again on each toggle.
            LeftIcon.RenderTransform = new ScaleTransform(-1, 1); // Posição inicial fechada

            // Replaces the 325 set in InitializeComponent. The right-menu handler also uses 320
            // when it opens the pane.
            this.InsidePanel.OpenPaneLength = 320;

            // With this length, the left-menu handler toggles between 320 when open and 72 when
            // closed.
            OutsidePanel.OpenPaneLength = 72;
            // Inverts whatever state the !Carregando binding gave the pane, so the result depends
            // on Carregando at this moment.
            OutsidePanel.IsPaneOpen = !OutsidePanel.IsPaneOpen;
            
            // Creates the shared alarm collection only when none exists, so an existing collection
            // and its items are kept.
            ApresentacaoManagerLayoutMaquina.AlarmesConsoleMaquina ??= new ObservableCollection<ApresentacaoAlarmeConsoleMaquina>();

            // The Trabalho combo gets no ItemsSource here. Its selection comes from the model
            // once, through SetValue, and Button_Click_Selecionar reads its Text.
            this.ComboTrabalho = new VComboBox();
            this.ComboTrabalho.VRecult = new Rectangle { Width = 250, Height = 200 };
            this.ComboTrabalho.VDescriptionText = "Trabalho";
            this.ComboTrabalho.SetValue(ComboBox.SelectedItemProperty, this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoTrabalho.TrabalhoSelecionado);
            this.ComboTrabalho.PlaceholderForeground = new SolidColorBrush(Color.FromRgb(202, 213, 206));
            this.ComboTrabalho.PlaceholderText = "Selecione";
            this.ComboTrabalho.MaxDropDownHeight = 150;
            // Selection changes here go to the ComboTrabalhoOperador handler, not to
            // Combo_SelectionChanged.
            this.ComboTrabalho.AddHandler(SelectingItemsControl.SelectionChangedEvent, ApresentacaoManagerLayoutMaquina.ComboTrabalhoOperador!.ComboBox_SelectionChanged);
            this.PanelTrabalho.Children.Add(this.ComboTrabalho);

            // The caption "Operador" routes this combo's changes to the Operador branch of
            // Combo_SelectionChanged.
            this.ComboOperador = new VComboBox();
            this.ComboOperador.VRecult = new Rectangle { Width = 250, Height = 200 };
            this.ComboOperador.VDescriptionText = "Operador";
            this.ComboOperador.ItemsSource = this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoUsuario.Usuarios;
            this.ComboOperador.SetValue(ComboBox.SelectedItemProperty, this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoUsuario.UsuarioSelecionado);
            this.ComboOperador.PlaceholderForeground = new SolidColorBrush(Color.FromRgb(202, 213, 206));
            this.ComboOperador.PlaceholderText = "Selecione";
            this.ComboOperador.MaxDropDownHeight = 150;
            this.ComboOperador.AddHandler(SelectingItemsControl.SelectionChangedEvent, this.Combo_SelectionChanged );
            this.PanelUsuariosTrabalho.Children.Add(this.ComboOperador );
           
            // Copies the model's current dates into the two pickers.
            this.DataInicial.SetValue(CalendarDatePicker.SelectedDateProperty, this.ModeloApresentacao.DataIncial);
            this.DataFinal.SetValue(CalendarDatePicker.SelectedDateProperty, this.ModeloApresentacao.DataFinal);

            // Shares the caption of the legend pane's calculation-type combo, so both reach the
            // same branch. That branch writes the choice back into this combo, and Selecionar
            // reads it from here.
            this.ComboTipoCalculo = new VComboBox();
            this.ComboTipoCalculo.VRecult = new Rectangle { Width = 250, Height = 200 };
            this.ComboTipoCalculo.VDescriptionText = "Tipos de Cálculo";
            this.ComboTipoCalculo.ItemsSource = this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaTiposCalculo.TiposCalculo;
            this.ComboTipoCalculo.SetValue(ComboBox.SelectedItemProperty, ModeloApresentacao.ApresentacaoMapaMaquina.MapaTiposCalculo!.TipoCalculoSelecionado);
            this.ComboTipoCalculo.PlaceholderForeground = new SolidColorBrush(Color.FromRgb(202, 213, 206));
            this.ComboTipoCalculo.PlaceholderText = "Selecione";
            this.ComboTipoCalculo.MaxDropDownHeight = 150;
            this.ComboTipoCalculo.AddHandler(SelectingItemsControl.SelectionChangedEvent, this.Combo_SelectionChanged);
            this.PanelUsuariosTrabalho.Children.Add(this.ComboTipoCalculo);

            // Both legends start with percentages hidden.
            this.LegendasSensor.PercentualVisivel = false;
            this.LegendasFertil.PercentualVisivel = false;

            #pragma warning disable CS4014
            Dispatcher.UIThread.InvokeAsync(async () =>
            {
                await Task.Delay(500);
                this.PanelUsuariosTrabalho.IsVisible = false;
            }, DispatcherPriority.Background);
            #pragma warning restore CS4014
        }

        /// <summary>
        /// Handles the legend pane's Sensores and Tipos de Cálculo combos, ComboOperador,
        /// ComboTipoCalculo and the per-equipment combos it creates itself. Any exception thrown on
        /// this thread is caught below and reported. Failures inside the Task.Run calls are not
        /// caught, because those tasks are never awaited.
        /// </summary>
        public void Combo_SelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            // Stays empty when the sender is not a VComboBox or its caption matches no branch.
            List<Sensor.Sensor>? ComboBoxItems = [];
            try
            {
                // Holds the number of equipment combos appended to PanelGeralTrabalho. The index
                // loop near the end uses it to find them.
                int ContadorItensIniciais;
                if (sender is VComboBox comboBox)
                {
                    // The branch is chosen by the combo's VDescriptionText, not by the combo
                    // instance. Renaming the "Sensores", "Operador" or "Tipos de Cálculo" captions
                    // changes which branch runs. The per-equipment combos, the only combos placed
                    // straight in PanelGeralTrabalho, list sensors too and take the "Sensores" branch.
                    if (comboBox.VDescriptionText == "Sensores" || comboBox.Parent == this.PanelGeralTrabalho)
                    {
                        // Takes only the selected items that are Sensor.Sensor and skips any other
                        // type.
                        ComboBoxItems = [.. comboBox.SelectedItems!.OfType<Sensor.Sensor>()];                        
                        // No sensor selected: a background task asks for every sensor of the
                        // selected job to be enabled.
                        if(ComboBoxItems?.Count <= 0)
                        {                            
                            // The job id is read inside the task, so a missing job fails there and
                            // not in this handler.
                            Task.Run( async ()=> await ModeloApresentacao.ApresentacaoMapaMaquina.MapaSensor.EnviarComandoHabilitarTodosSensoresTrabalhoAsync(this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoTrabalho.TrabalhoSelecionado!.Id));                            
                        }
                        else if(ComboBoxItems?.Count != ModeloApresentacao.ApresentacaoMapaMaquina.MapaSensor.SensoresEquipamento!.Count)
                        {
                            // Sent only when the selected count differs from the equipment's
                            // sensor count. For example, with 3 equipment sensors, picking 2 sends
                            // a command with 2, while picking all 3 sends nothing.
                            List<Mensagens.Maquina.Cadastro.Sensor.Sensor> sensores = [];

                            if(ComboBoxItems is not null)
                            {
                                foreach (Sensor.Sensor sensor in ComboBoxItems)
                                {
                                    Mensagens.Maquina.Cadastro.Sensor.Sensor sensorCadastroRetorno = new()
                                    {
                                        Codigo = sensor.Id!.Value,
                                        Descricao = sensor.Descricao,
                                    };

                                    var sensorEquipamento = ModeloApresentacao.ApresentacaoMapaMaquina!.MapaSensor!.SensoresEquipamento!.FirstOrDefault(x => x.Id == sensor.Id);
                                    if(sensorEquipamento != null)
                                    {
                                        sensorCadastroRetorno.CodigoIdentificadorHardWare = sensorEquipamento.UUID!.ToByteArray();
                                        sensorCadastroRetorno.CodigoEquipamento = sensorEquipamento.IdSquadra;
                                        sensorCadastroRetorno.CodigoTrabalhoSelecionado = ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoTrabalho!.TrabalhoSelecionado!.Id!.Value;
                                    }

                                    // Each selected sensor's
                                    // ConverterSensorPresentationParaCadastro result is what goes
                                    // into the command list.
                                    sensores.Add(sensor.ConverterSensorPresentationParaCadastro());
                                }
                            }                            

                            // Fire-and-forget send of the converted list with the selected job's
                            // id.
                            Task.Run( ()=> ModeloApresentacao.ApresentacaoMapaMaquina.MapaSensor.EnviarComandoLimparTodosSensoresTrabalho( sensores, ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoTrabalho.TrabalhoSelecionado.Id.Value));
                        }                                                                    

                        // Any selection shows the map plane at full opacity and the lines at 0.25,
                        // and an empty one hides both.
                        Mapa3D!.VMap3DPlanoOpacidade = ComboBoxItems?.Count > 0 ? 1.0 : 0.0;
                        Mapa3D!.VMap3DLinhaOpacidade = ComboBoxItems?.Count > 0 ? 0.25 : 0.0;

                        this.SensoresSelecionados = ComboBoxItems!;
                                                                                                                                                
                        if (null != this.SensoresSelecionados)
                        {
                            // The ids are cast from the nullable Id, so a sensor without an Id
                            // throws here.
                            List<long>? ListaIdsDesejados = [.. this.SensoresSelecionados?.ConvertAll(x => (long)x.Id!)];

                            // A lazy query over the sensors whose IdSquadra equals the first
                            // equipment's Id. It is re-run on every use below. A job with an empty
                            // equipment list throws when the query is first enumerated.
                            var SensoresEquipamento = ModeloApresentacao?.ApresentacaoMapaMaquina!.MapaSensor!.SensoresEquipamento?.Where(e => e.IdSquadra == this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoTrabalho!.TrabalhoSelecionado!.ListaEquipamentoTrabalho?.FirstOrDefault()!.Id);

                            // Itera sobre cada DispositivoTrabalhandoPorAplicacao e filtra o dispositivo pela lista informada
                            foreach (var dispositivo in ModeloApresentacao.ApresentacaoMapaMaquina.MapaTrabalho!.DispositivosTrabalhandoPorAplicacao)
                            {
                                // Keeps only this entry's devices whose ids were selected, so
                                // unselected sensors drop out.
                                var dTrabalhando = dispositivo.Dispositivos!.Where(d => ListaIdsDesejados!.Contains(d.Id!.Value)).ToList();
                                
                                
                                // Every sensor in this query shares one IdSquadra, so this test
                                // holds when at least one selected sensor belongs to that
                                // equipment.
                                if (SensoresEquipamento is not null )
                                {
                                    if(  SensoresEquipamento.Where(d => ListaIdsDesejados!.Contains(d.Id!.Value)).Any(x=> x.IdSquadra == SensoresEquipamento.FirstOrDefault()?.IdSquadra ))
                                    {
                                        // An entry whose equipment id differs from a selected
                                        // sensor's is skipped entirely. Its Dispositivos and
                                        // equipment id stay as they were.
                                        if ( SensoresEquipamento.Where(d => ListaIdsDesejados!.Contains(d.Id!.Value)).Any(_=> _.IdSquadra != dispositivo.CodigoUUIDEquipamento))
                                            continue;

                                        if (SensoresEquipamento.Where(d => ListaIdsDesejados!.Contains(d.Id!.Value)).All(x => x.IdSquadra == dispositivo.CodigoUUIDEquipamento))
                                        {                                        
                                            // Finds this equipment's selected sensors that are not
                                            // kept, such as those an earlier selection left out,
                                            // and adds a clone of each.
                                            var symmetricDifference = SensoresEquipamento.Where(x=> x.IdSquadra == dispositivo.CodigoUUIDEquipamento && ListaIdsDesejados!.Contains(x.Id!.Value)).Except(dTrabalhando).ToList();

                                            foreach (var item in symmetricDifference)
                                            {
                                                dTrabalhando.Add(SensoresEquipamento.Where(d => ListaIdsDesejados!.Contains(d.Id!.Value)).Any(x => x.IdSquadra == dispositivo.CodigoUUIDEquipamento)
                                                    ? item.Clone()!
                                                    : ModeloApresentacao.ApresentacaoMapaMaquina.MapaSensor.SensoresEquipamento.FirstOrDefault(x => x.Id == item.Id)!.Clone()!);
                                            }
                                        }  

                                    }
                                }                                
                                

                                foreach(Sensor.Sensor sensor in dTrabalhando)
                                {
                                    // Marks every kept device, including the added clones.
                                    sensor.MantenhaNaQueue = true;
                                }

                                // Gives an entry with no equipment id the first matching
                                // equipment; an entry keeps the id of its own equipment.
                                dispositivo.CodigoUUIDEquipamento ??= SensoresEquipamento?.FirstOrDefault()?.IdSquadra;
                                // Replaces the entry's list with a new list built from the kept
                                // devices.
                                dispositivo.Dispositivos = [.. dTrabalhando];
                            }

                            // Hands the filtered entries to the map component.
                            this.Mapa3D.DispositivosTrabalhandoPorAplicacao = ModeloApresentacao.ApresentacaoMapaMaquina.MapaTrabalho.DispositivosTrabalhandoPorAplicacao;
                            
                            // The legend titles come from the first working entry's job. With no
                            // entries, TipoDesvio is null, Titulo02 becomes "( P  )" and Titulo03
                            // becomes "+ (  )". A job with an empty equipment list throws at the
                            // [0] access.
                            this.LegendasSensor.ListaDados = ModeloApresentacao.ApresentacaoMapaMaquina.MapaTrabalho.RetornaSensorLegenda();
                            this.LegendasSensor.TipoDesvio = ModeloApresentacao.ApresentacaoMapaMaquina.MapaTrabalho.DispositivosTrabalhandoPorAplicacao.Select(x => x.TrabalhoSelecionado).FirstOrDefault()?.TipoCalculoProdutividade!.Descricao;
                            this.LegendasSensor.Titulo02 = "( P " + this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaTrabalho.DispositivosTrabalhandoPorAplicacao.Select(x => x.TrabalhoSelecionado).FirstOrDefault()?.TipoCalculoProdutividade!.Descricao! + " )";
                            this.LegendasSensor.Titulo03 = "+ ( " + ModeloApresentacao.ApresentacaoMapaMaquina.MapaTrabalho.DispositivosTrabalhandoPorAplicacao.Select(x => x.TrabalhoSelecionado).FirstOrDefault()?.ListaEquipamentoTrabalho![0]!.Sentido +" )";
                            this.LegendasFertil.ListaDados = ModeloApresentacao.ApresentacaoMapaMaquina.MapaTrabalho.RetornaSensorFertilLegenda();
                            // Removes every combo placed straight in the panel except the three
                            // fixed captions, which leaves only the equipment combos. The snapshot
                            // lets the loop change Children safely. The combo that raised this
                            // event can be among those removed.
                            var itensParaRemover = this.PanelGeralTrabalho.Children.OfType<VComboBox>().Where(cb => cb.VDescriptionText != "Trabalho" && cb.VDescriptionText != "Operador" && cb.VDescriptionText != "Tipos de Cálculo" ).ToList();

                            foreach (var item in itensParaRemover)
                            {
                                this.PanelGeralTrabalho.Children.Remove(item);
                            }

                            if (null != this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoTrabalho!.TrabalhoSelecionado!.ListaEquipamentoTrabalho)
                            {
                                // Adds one combo per equipment of the job, in list order, each
                                // captioned with its TipoEquipamento. These combos start with no
                                // selection, and each calls this handler when its selection
                                // changes.
                                foreach (var EquipamentoTrabalho in this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoTrabalho.TrabalhoSelecionado.ListaEquipamentoTrabalho)
                                {
                                    VComboBox VComboEquipamento = new()
                                    {
                                        VRecult = new Rectangle { Width = 250, Height = 200 },
                                        VDescriptionText = EquipamentoTrabalho.TipoEquipamento,
                                        ItemsSource = ModeloApresentacao?.ApresentacaoMapaMaquina?.MapaSensor?.SensoresEquipamento?.Where(e => e.IdSquadra == EquipamentoTrabalho.Id),
                                        PlaceholderForeground = new SolidColorBrush(Color.FromRgb(202, 213, 206)),
                                        PlaceholderText = "Selecione",
                                        MaxDropDownHeight = 150,
                                    };
                                    VComboEquipamento.AddHandler(SelectingItemsControl.SelectionChangedEvent, this.Combo_SelectionChanged);
                                    this.PanelGeralTrabalho.Children.Add(VComboEquipamento);
                                }
                            }
                            // Counts the equipment combos that were just appended.
                            ContadorItensIniciais = this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoTrabalho!.TrabalhoSelecionado!.ListaEquipamentoTrabalho!.Count();
                        }
                        else
                        {                            
                            this.Mapa3D.ClearDispositivos();
                            var itensParaRemover = this.PanelGeralTrabalho.Children.OfType<VComboBox>().Where(cb => cb.VDescriptionText != "Trabalho" && cb.VDescriptionText != "Operador" && cb.VDescriptionText != "Tipos de Cálculo" ).ToList();
                            this.LegendasSensor.ListaDados = [];
                            this.LegendasFertil.ListaDados = [];
                            this.LegendasSensor.PercentualVisivel = false;
                            this.LegendasFertil.PercentualVisivel = false;
                            foreach (var item in itensParaRemover)
                            {
                                this.PanelGeralTrabalho.Children.Remove(item);
                            }
                            ContadorItensIniciais = 0;
                        }

                        if (this.Mapa3D != null)
                        {
                            // Recolors the map graphs of the first two sensors in the raising
                            // combo's item list, not of the selected ones. For example, items with
                            // ids 7, 9 and 12 recolor only 7 and 9.
                            int contador = 0;

                            if (null != comboBox.ItemsSource)
                            {
                                foreach (var item in comboBox.ItemsSource)
                                {
                                    if (item is Sensor.Sensor sensor && contador < 2)
                                    {
                                        this.Mapa3D.MudarCorGraficoId(sensor.Id!.Value);
                                        contador++;
                                    }
                                }
                            }
                        }

                        if (null != ComboBoxItems)
                        {
                            if (this.PanelGeralTrabalho.Children.Count > 0)
                            {

                                string? UuidPrimeiroEquipamento = null;
                                if (this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoTrabalho.TrabalhoSelecionado!.ListaEquipamentoTrabalho!.Count > 0)
                                {
                                    UuidPrimeiroEquipamento = ModeloApresentacao.ApresentacaoMapaMaquina.MapaSensor.SensoresEquipamento!.FirstOrDefault()!.IdSquadra!.Replace("-", "");
                                }

                                // The equipment combos are the last children, one for each
                                // equipment of the selected job in order. For example, with a
                                // count of 2 and 5 children, indices 3 and 4 are re-bound to
                                // equipment 0 and 1.
                                int primeiroCombo = this.PanelGeralTrabalho.Children.Count - ContadorItensIniciais;
                                // Each equipment combo is re-pointed at its equipment's sensors.
                                for (int i = primeiroCombo; i < this.PanelGeralTrabalho.Children.Count; i++)
                                {
                                    if (this.PanelGeralTrabalho.Children[i] is VComboBox vComboBox)
                                    {
                                        var UUIDEquipamentoExterno = this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoTrabalho.TrabalhoSelecionado.ListaEquipamentoTrabalho![i - primeiroCombo]!.IdSquadra!.Replace("-", "");
                                        // Compares ids with hyphens removed, so "a-b" and "ab"
                                        // match. ToList fixes the items at this moment and
                                        // replaces the lazy source set when the combo was created.
                                        vComboBox.ItemsSource = this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaSensor.SensoresEquipamento!.Where(x => x != null && x.IdSquadra!.Replace("-", "") == UUIDEquipamentoExterno).ToList();
                                    }
                                }
                            }
                        }
                    }
                    else if (comboBox.VDescriptionText == "Operador")
                    {

                        // Clears the selected user when no operator item is selected or when the
                        // item's Id, cast to Operador, has the same name as EnumOperador.None.
                        var item = comboBox.SelectedItems!.OfType<EnumOperador>().FirstOrDefault();
                        if (item is not null && ((Operador)item.Id!).ToString() != EnumOperador.None.ToString())
                        {                            
                            this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoUsuario.UsuarioSelecionado = item;
                            
                            if( this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaTrabalho!.DispositivosTrabalhandoPorAplicacao.Count > 0)
                            {
                                // Runs the job check only when at least one working entry exists.
                                this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoUsuario.VerificaTrabalhoSelecionado();
                            }
                            
                        }
                        else{
                            this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoUsuario.UsuarioSelecionado = null;
                        }
                        
                    }
                    else if(comboBox.VDescriptionText == "Tipos de Cálculo")
                    {
                          // Only a non-null choice updates the selected calculation type and the
                          // Trabalho pane's combo, which Selecionar reads. Clearing the combo leaves
                          // the previous value in place.
                          var item = comboBox.SelectedItems!.OfType<ModeloApresentacao.Model.TipoCalculoProdutividade>().FirstOrDefault();
                          if (item is not null )
                          {
                             this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaTiposCalculo!.TipoCalculoSelecionado = item;
                             this.ComboTipoCalculo?.SelectedItem = item;
                          }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reports the failure both to the debug output and as an error-type log message
                // through the model.
                Debug.WriteLine(ex.ToString());
                this.ModeloApresentacao.ApresentacaoMapaMaquina.NotificaMensagem(new MsgLogMensagem { IEventLogEntryType = System.Diagnostics.EventLogEntryType.Error, Mensagem = ex.Message });
            }
        }

        /// <summary>
        /// Posted at Render priority and not awaited, so the click returns before the zoom
        /// completes. A missing map shows an error message and does not zoom.
        /// </summary>
        private void  Button_Click_ZooIn(object? sender, RoutedEventArgs e)
        {
            #pragma warning disable CS4014
            Dispatcher.UIThread.InvokeAsync(async () =>
            {
                if (this.Mapa3D != null)
                {
                    await this.Mapa3D.ZoomViewMap3DAsync(true);                    
                    return;
                }
                else
                {
                    MessageToSolribex.Message("Error do mapa 3D");
                }
            }, DispatcherPriority.Render);
            #pragma warning restore CS4014
        }

        /// <summary>
        /// Same as zoom in, but passes false.
        /// </summary>
        private void Button_Click_ZooOut(object? sender, RoutedEventArgs e)
        {
            #pragma warning disable CS4014
            Dispatcher.UIThread.InvokeAsync(async () =>
            {
                if (Mapa3D != null)
                {
                    await Mapa3D.ZoomViewMap3DAsync(false);                    
                    return;
                }
                else
                {
                    MessageToSolribex.Message("Error do mapa 3D");
                }
            }, DispatcherPriority.Render);
            #pragma warning restore CS4014
        }
        /// <summary>
        /// Checks run in this order, and the first failure shows a message and stops: the Trabalho
        /// text must be non-blank and must not be the unavailable-job text, the job must have a
        /// calculation type, and the Tipos de Cálculo combo must have a selection whose
        /// ToStringOutrasPropriedades is non-empty. Then it sends the type change, zooms in and
        /// refreshes the map and legends. All of this runs posted at Loaded priority and is not
        /// awaited.
        /// </summary>
        private void Button_Click_Selecionar(object? sender, RoutedEventArgs e)
        {
            #pragma warning disable CS4014
            Dispatcher.UIThread.InvokeAsync(async () =>
            {
                #region Verificação de campos Obrigatorios
                
                if (string.IsNullOrWhiteSpace(this.ComboTrabalho!.Text) || this.ComboTrabalho!.Text == "Trabalho Indisponível para Operação!")
                {
                    MessageToSolribex.Message("O campo Trabalho está inválido. Por favor, preencha corretamente.");
                    return;
                }
                else if (this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoTrabalho!.TrabalhoSelecionado!.TipoCalculoProdutividade is null)
                {
                    MessageToSolribex.Message("Selecione o Tipo de Calculo para visualizar os Sensores");
                    return;
                }

                if(string.IsNullOrEmpty(this.ComboTipoCalculo?.SelectedItem?.ToStringOutrasPropriedades()))
                {
                    MessageToSolribex.Message("Selecione o Tipo de Calculo!");
                    return;
                }
                else if(this.ComboTipoCalculo.SelectedItem is not null && this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoTrabalho!.TrabalhoSelecionado is not null)
                {
                    // The selected item is cast to TipoCalculoProdutividade, so a selection of any
                    // other type throws here.
                    TiposCalculos.TipoCalculo tipoCalculo = new()
                    {
                         CodigoTrabalhoSelecionado  = this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoTrabalho!.TrabalhoSelecionado!.Id!.Value,
                         IdTipoCalculo             = ((ModeloApresentacao.Model.TipoCalculoProdutividade)this.ComboTipoCalculo?.SelectedItem!)!.Id!,
                         DescricaoTipoCalculo   = ((ModeloApresentacao.Model.TipoCalculoProdutividade)this.ComboTipoCalculo?.SelectedItem!)!.Descricao!
                    };

                    // Titulo02 is recomputed below from the first working entry, and that value is
                    // the one that remains.
                    LegendasSensor.Titulo02 = "( P " + tipoCalculo.DescricaoTipoCalculo! + " )";

                    this.ModeloApresentacao.ApresentacaoMapaMaquina.EnviarComandoMudarTipoCalculo(tipoCalculo);

                }
                #endregion

                #region "Zoom mapa"
                if (Mapa3D is not null)
                {
                    await Mapa3D.ZoomViewMap3DAsync(true);                    
                }
                else
                {
                    MessageToSolribex.Message("Error do mapa 3D");
                }
                #endregion

                // Unlike Combo_SelectionChanged, this gives the map the selected job's own working
                // entries rather than MapaTrabalho's.
                this.Mapa3D!.DispositivosTrabalhandoPorAplicacao = this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoTrabalho.TrabalhoSelecionado!.DispositivosTrabalhandoPorAplicacao;
                this.LegendasSensor!.ListaDados = ModeloApresentacao.ApresentacaoMapaMaquina.MapaTrabalho!.RetornaSensorLegenda();
                this.LegendasSensor.TipoDesvio = ModeloApresentacao.ApresentacaoMapaMaquina.MapaTrabalho.DispositivosTrabalhandoPorAplicacao.Select(x => x.TrabalhoSelecionado).FirstOrDefault()?.TipoCalculoProdutividade!.Descricao;
                this.LegendasSensor.Titulo02 = "( P " + this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaTrabalho.DispositivosTrabalhandoPorAplicacao.Select(x => x.TrabalhoSelecionado).FirstOrDefault()?.TipoCalculoProdutividade!.Descricao! + " )";                
                this.LegendasSensor.Titulo03 = "+ ( " + this.ModeloApresentacao.ApresentacaoMapaMaquina.MapaTrabalho.DispositivosTrabalhandoPorAplicacao.Select(x => x.TrabalhoSelecionado).FirstOrDefault()?.ListaEquipamentoTrabalho![0].Sentido + " )";
                this.LegendasFertil!.ListaDados = ModeloApresentacao.ApresentacaoMapaMaquina.MapaTrabalho.RetornaSensorFertilLegenda();
            }, DispatcherPriority.Loaded);
            #pragma warning restore CS4014
        }

        /// <summary>
        /// Derives a margin from the control's width. For a width of 1920, diff is 920, so left is
        /// 300 + 184 = 484, the scale is 1 and bottom is 30. For a width of 500, left is 300 - 100
        /// = 200, the scale 0.26 is raised to the 0.4 floor, and bottom is 30 + 0.6 * 20 = 42.
        /// </summary>
        private Thickness UpdateMargin()
        {
            double diff = this.Bounds.Width - 1000;
            double scale = Math.Max(0.4, Math.Min(1, this.Bounds.Width / 1920));

            return new Thickness(
                300 + diff * 0.2,
                0,
                150,
                30 + (1 - scale) * 20
            );
        }      

        /// <summary>
        /// Toggles the right pane. Opening sets its length to 320, closing sets it to 0, and the
        /// icon is mirrored each time. It returns at once when InsidePanel is null.
        /// </summary>
        private void Button_Click_Open_Right_Menu(object? sender, RoutedEventArgs e)
        {
            if (this.InsidePanel == null && this.InsidePanel?.Pane == null)
                return;

            if (!this.InsidePanel.IsPaneOpen)
            {
                RightIcon.RenderTransform = new ScaleTransform(-1, 1); // Posição "closed"
                this.InsidePanel.IsPaneOpen = true;
                this.InsidePanel.OpenPaneLength = 320;
            }
            else
            {
                RightIcon.RenderTransform = new ScaleTransform(1, 1); // Posição "opened"
                this.InsidePanel.IsPaneOpen = false;
                this.InsidePanel.OpenPaneLength = 0;
            }

        }

        /// <summary>
        /// Toggles the left pane between 320 when open and 72 when closed, mirroring the icon, the
        /// same way Inicializar sizes it. The pane's IsPaneOpen is also bound to !Carregando.
        /// </summary>
        private void Button_Click_Open_Left_Menu(object? sender, RoutedEventArgs e)
        {

            if(this.OutsidePanel == null && this.OutsidePanel?.Pane == null)
                return;

            if (!this.OutsidePanel.IsPaneOpen)
            {
                LeftIcon.RenderTransform = new ScaleTransform(-1, 1); // Posição "closed"
                this.OutsidePanel.IsPaneOpen = true;
                this.OutsidePanel.OpenPaneLength = 320;
            }
            else
            {
                LeftIcon.RenderTransform = new ScaleTransform(1, 1); // Posição "opened"
                this.OutsidePanel.IsPaneOpen = false;
                this.OutsidePanel.OpenPaneLength = 72; // Comprimento da área do modo Inline 
            }

        }        
    }
}
