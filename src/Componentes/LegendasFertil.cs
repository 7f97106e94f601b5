/*
 * A templated Avalonia legend control that exposes its content as bindable properties. These are a
 * list of fixed legend entries, three column titles, a deviation type, two sign strings, a
 * percentage-column visibility flag and seven numbered legend rows. Each row has a lower text, an
 * upper text, a brush, a hectare text and a percentage text. The class has no drawing code of its
 * own: as a TemplatedControl it is drawn by the control template applied to it, which reads these
 * properties. All texts are stored as strings and shown as they are, without parsing. The
 * constructor fills every row with sample ranges, colours and areas, so a full legend shows before
 * any data is bound.
 */
using System.Collections.Generic;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Media;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Mapas;
using System.Diagnostics.CodeAnalysis;

namespace Solribex.Maquina.Agromapas.Apresentacao.Componentes
{
    /// <summary>
    /// Every value the template shows comes from an Avalonia property registered below, which is
    /// what lets bindings and change notifications work. A new row needs its own registrations plus
    /// CLR wrappers that go through GetValue/SetValue or SetAndRaise, or the template will not see
    /// its changes.
    /// </summary>
    public class LegendasFertil : TemplatedControl
    {
        /// <summary>
        /// Registered with LegendasFertil as the owner type, like every property in this class.
        /// The default list is created once when the property is
        /// registered, so every instance that never sets ListaDados shares the same three
        /// LegendaFixaMapa objects.
        /// </summary>
        public static readonly StyledProperty<IEnumerable<LegendaFixaMapa>> ListaDadosProperty =
                 AvaloniaProperty.Register<LegendasFertil, IEnumerable<LegendaFixaMapa>>
                 (nameof(ListaDados),
                 [
                        new LegendaFixaMapa("Guia", 1.5f, 5, 10, 10, 5, 10 , true, false),
                        new LegendaFixaMapa("Guia", 5, 15, 10, 100, 50, 100, false, false),
                        new LegendaFixaMapa("Guia", 15, 50, 10 , 5, 2, 5, false, true)
                 ]);

        /// <summary>
        /// The wrapper only forwards to the styled value store. The getter returns the shared
        /// default list until a value or binding is set, and that value replaces the default for
        /// this instance alone.
        /// </summary>
        public IEnumerable<LegendaFixaMapa> ListaDados
        {
            get => GetValue(ListaDadosProperty);
            set => SetValue(ListaDadosProperty, value);
        }


        //Registrando Caracteristicas da Legenda(a, b, c,..)
        public static readonly StyledProperty<string> SinalFirstProperty =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(SinalFirst));

        /// <summary>
        /// The constructor does not set SinalFirst or SinalLast, so both stay null until a caller
        /// or binding gives them a value.
        /// </summary>
        public string SinalFirst
        {
            get => GetValue(SinalFirstProperty);
            set => SetValue(SinalFirstProperty, value);
        }

        //Registrando Caracteristicas da Legenda(a, b, c,..)
        public static readonly StyledProperty<string> SinalLastProperty =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(SinalLast));

        public string SinalLast
        {
            get => GetValue(SinalLastProperty);
            set => SetValue(SinalLastProperty, value);
        }


        //Registrando Titulos das Tabelas
        public static readonly StyledProperty<string> Titulo01Property =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Titulo01));

        /// <summary>
        /// The three title properties are registered without defaults, and the constructor then
        /// gives each one a local value.
        /// </summary>
        public static readonly StyledProperty<string> Titulo02Property =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Titulo02));

        public static readonly StyledProperty<string> Titulo03Property =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Titulo03));

        /// <summary>
        /// The constructor writes Titulo01 through SetValue, so it holds a local value, which in
        /// Avalonia outranks style setters. A style that sets this title will not take effect,
        /// while a setting or binding on the instance itself will.
        /// </summary>
        public string Titulo01
        {
            get => GetValue(Titulo01Property);
            set => SetValue(Titulo01Property, value);
        }

        public string Titulo02
        {
            get => GetValue(Titulo02Property);
            set => SetValue(Titulo02Property, value);
        }

        public string Titulo03
        {
            get => GetValue(Titulo03Property);
            set => SetValue(Titulo03Property, value);
        }

        //Registrando o Tipo Desvio de cada Mapa
        public static readonly StyledProperty<string> TipoDesvioProperty =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(TipoDesvio));

        /// <summary>
        /// Stored as text rather than as a number. The constructor sets it to "1", and nothing in
        /// this class reads it back.
        /// </summary>
        public string TipoDesvio
        {
            get => GetValue(TipoDesvioProperty);
            set => SetValue(TipoDesvioProperty, value);
        }


        //Registrando Legenda1
        public static readonly StyledProperty<string> Legenda01DeProperty =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Legenda01De));

        /// <summary>
        /// The lower and upper texts of a row are separate properties, and nothing here compares
        /// them. A caller can set a lower bound above the upper one and no error is raised.
        /// </summary>
        public static readonly StyledProperty<string> Legenda01AteProperty =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Legenda01Ate));

        /// <summary>
        /// A direct property keeps its value in the backing field instead of the styled value
        /// store, so styles and inherited values do not apply to it. The getter and setter lambdas
        /// cast the owner to LegendasFertil, so the owner type named here must expose
        /// Legenda01Cor for the registration to compile.
        /// </summary>
        public static readonly DirectProperty<LegendasFertil, IBrush> Legenda01CorProperty =
        AvaloniaProperty.RegisterDirect<LegendasFertil, IBrush>(
            nameof(Legenda01Cor),
            o => o.Legenda01Cor,
            (o, v) => o.Legenda01Cor = v);
            
        /// <summary>
        /// Reads and writes the private field directly. SetAndRaise stores the new brush and raises
        /// the change notification for Legenda01CorProperty, so template parts bound to it update.
        /// The value is not checked, so a null brush passes through to the template.
        /// </summary>
        public IBrush Legenda01Cor
        {
            get => legenda01Cor;
            set => SetAndRaise(Legenda01CorProperty, ref legenda01Cor, value);
        }

        /// <summary>
        /// Hectare and percentage texts have no numeric type behind them. The decimal separator and
        /// rounding are exactly what the caller wrote into the string.
        /// </summary>
        public static readonly StyledProperty<string> Hectares01Property =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Hectares01));

        public static readonly StyledProperty<string> Percentual01Property =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Percentual01));

        /// <summary>
        /// Initialised at declaration so that the field already holds a brush when the
        /// constructor's setter first calls SetAndRaise against it. The constructor then replaces
        /// this empty brush with a coloured one.
        /// </summary>
        private IBrush legenda01Cor = new SolidColorBrush();

        public string Legenda01De
        {
            get => GetValue(Legenda01DeProperty);
            set => SetValue(Legenda01DeProperty, value);
        }

        public string Legenda01Ate
        {
            get => GetValue(Legenda01AteProperty);
            set => SetValue(Legenda01AteProperty, value);
        }

        public string Hectares01
        {
            get => GetValue(Hectares01Property);
            set => SetValue(Hectares01Property, value);
        }

        public string Percentual01
        {
            get => GetValue(Percentual01Property);
            set => SetValue(Percentual01Property, value);
        }


        //Registrando Legenda2
        public static readonly StyledProperty<string> Legenda02DeProperty =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Legenda02De));

        public static readonly StyledProperty<string> Legenda02AteProperty =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Legenda02Ate));

        /// <summary>
        /// Follows the same pattern as row 1: a direct property whose value lives in the
        /// legenda02Cor field just below, not in the styled store.
        /// </summary>
        public static readonly DirectProperty<LegendasFertil, IBrush> Legenda02CorProperty =
                                    AvaloniaProperty.RegisterDirect<LegendasFertil, IBrush>(
                nameof(Legenda02Cor),
                o => o.Legenda02Cor,
                (o, v) => o.Legenda02Cor = v);
        /// <summary>
        /// Field initialisers run before the constructor body, so this placeholder brush is in
        /// place before Legenda02Cor is reassigned there.
        /// </summary>
        private IBrush legenda02Cor = new SolidColorBrush();
        public IBrush Legenda02Cor
        {
            get => legenda02Cor;
            set => SetAndRaise(Legenda02CorProperty, ref legenda02Cor, value);
        }

        public static readonly StyledProperty<string> Hectares02Property =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Hectares02));

        public static readonly StyledProperty<string> Percentual02Property =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Percentual02));

        public string Legenda02De
        {
            get => GetValue(Legenda02DeProperty);
            set => SetValue(Legenda02DeProperty, value);
        }

        public string Legenda02Ate
        {
            get => GetValue(Legenda02AteProperty);
            set => SetValue(Legenda02AteProperty, value);
        }

        public string Hectares02
        {
            get => GetValue(Hectares02Property);
            set => SetValue(Hectares02Property, value);
        }

        public string Percentual02
        {
            get => GetValue(Percentual02Property);
            set => SetValue(Percentual02Property, value);
        }

        //Registrando Legenda3
        public static readonly StyledProperty<string> Legenda03DeProperty =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Legenda03De));

        public static readonly StyledProperty<string> Legenda03AteProperty =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Legenda03Ate));

        public static readonly DirectProperty<LegendasFertil, IBrush> Legenda03CorProperty =
                                    AvaloniaProperty.RegisterDirect<LegendasFertil, IBrush>(
                nameof(Legenda03Cor),
                o => o.Legenda03Cor,
                (o, v) => o.Legenda03Cor = v);
        private IBrush legenda03Cor = new SolidColorBrush();
        
        public IBrush Legenda03Cor
        {
            get => legenda03Cor;
            set => SetAndRaise(Legenda03CorProperty, ref legenda03Cor, value);
        }

        public static readonly StyledProperty<string> Hectares03Property =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Hectares03));

        public static readonly StyledProperty<string> Percentual03Property =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Percentual03));

        public string Legenda03De
        {
            get => GetValue(Legenda03DeProperty);
            set => SetValue(Legenda03DeProperty, value);
        }

        public string Legenda03Ate
        {
            get => GetValue(Legenda03AteProperty);
            set => SetValue(Legenda03AteProperty, value);
        }

        public string Hectares03
        {
            get => GetValue(Hectares03Property);
            set => SetValue(Hectares03Property, value);
        }

        public string Percentual03
        {
            get => GetValue(Percentual03Property);
            set => SetValue(Percentual03Property, value);
        }

        //Registrando Legenda4
        public static readonly StyledProperty<string> Legenda04DeProperty =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Legenda04De));

        public static readonly StyledProperty<string> Legenda04AteProperty =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Legenda04Ate));
        
        public static readonly DirectProperty<LegendasFertil, IBrush> Legenda04CorProperty =
                        AvaloniaProperty.RegisterDirect<LegendasFertil, IBrush>(
                nameof(Legenda04Cor),
                o => o.Legenda04Cor,
                (o, v) => o.Legenda04Cor = v);
        private IBrush legenda04Cor = new SolidColorBrush();

        public IBrush Legenda04Cor
        {
            get => legenda04Cor;
            set => SetAndRaise(Legenda04CorProperty, ref legenda04Cor, value);
        }

        public static readonly StyledProperty<string> Hectares04Property =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Hectares04));

        public static readonly StyledProperty<string> Percentual04Property =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Percentual04));

        public string Legenda04De
        {
            get => GetValue(Legenda04DeProperty);
            set => SetValue(Legenda04DeProperty, value);
        }

        public string Legenda04Ate
        {
            get => GetValue(Legenda04AteProperty);
            set => SetValue(Legenda04AteProperty, value);
        }

        public string Hectares04
        {
            get => GetValue(Hectares04Property);
            set => SetValue(Hectares04Property, value);
        }

        public string Percentual04
        {
            get => GetValue(Percentual04Property);
            set => SetValue(Percentual04Property, value);
        }

        //Registrando Legenda5
        public static readonly StyledProperty<string> Legenda05DeProperty =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Legenda05De));

        public static readonly StyledProperty<string> Legenda05AteProperty =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Legenda05Ate));

       public static readonly DirectProperty<LegendasFertil, IBrush> Legenda05CorProperty =
       AvaloniaProperty.RegisterDirect<LegendasFertil, IBrush>(
                nameof(Legenda05Cor),
                o => o.Legenda05Cor,
                (o, v) => o.Legenda05Cor = v);
        private IBrush legenda05Cor = new SolidColorBrush();

        public IBrush Legenda05Cor
        {
            get => legenda05Cor;
            set => SetAndRaise(Legenda05CorProperty, ref legenda05Cor, value);
        }

        public static readonly StyledProperty<string> Hectares05Property =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Hectares05));

        public static readonly StyledProperty<string> Percentual05Property =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Percentual05));

        public string Legenda05De
        {
            get => GetValue(Legenda05DeProperty);
            set => SetValue(Legenda05DeProperty, value);
        }

        public string Legenda05Ate
        {
            get => GetValue(Legenda05AteProperty);
            set => SetValue(Legenda05AteProperty, value);
        }

        public string Hectares05
        {
            get => GetValue(Hectares05Property);
            set => SetValue(Hectares05Property, value);
        }

        public string Percentual05
        {
            get => GetValue(Percentual05Property);
            set => SetValue(Percentual05Property, value);
        }

        //Registrando Legenda6
        public static readonly StyledProperty<string> Legenda06DeProperty =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Legenda06De));

        public static readonly StyledProperty<string> Legenda06AteProperty =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Legenda06Ate));

        public static readonly DirectProperty<LegendasFertil, IBrush> Legenda06CorProperty =
                AvaloniaProperty.RegisterDirect<LegendasFertil, IBrush>(
                nameof(Legenda06Cor),
                o => o.Legenda06Cor,
                (o, v) => o.Legenda06Cor = v);
        private IBrush legenda06Cor = new SolidColorBrush();

        public IBrush Legenda06Cor
        {
            get => legenda06Cor;
            set => SetAndRaise(Legenda06CorProperty, ref legenda06Cor, value);
        }

        public static readonly StyledProperty<string> Hectares06Property =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Hectares06));

        public static readonly StyledProperty<string> Percentual06Property =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Percentual06));

        public string Legenda06De
        {
            get => GetValue(Legenda06DeProperty);
            set => SetValue(Legenda06DeProperty, value);
        }

        public string Legenda06Ate
        {
            get => GetValue(Legenda06AteProperty);
            set => SetValue(Legenda06AteProperty, value);
        }

        public string Hectares06
        {
            get => GetValue(Hectares06Property);
            set => SetValue(Hectares06Property, value);
        }

        public string Percentual06
        {
            get => GetValue(Percentual06Property);
            set => SetValue(Percentual06Property, value);
        }

        //Registrando Legenda7
        public static readonly StyledProperty<string> Legenda07DeProperty =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Legenda07De));

        public static readonly StyledProperty<string> Legenda07AteProperty =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Legenda07Ate));

        public static readonly DirectProperty<LegendasFertil, IBrush> Legenda07CorProperty =
        AvaloniaProperty.RegisterDirect<LegendasFertil, IBrush>(
                nameof(Legenda07Cor),
                o => o.Legenda07Cor,
                (o, v) => o.Legenda07Cor = v);
        private IBrush legenda07Cor = new SolidColorBrush();

        /// <summary>
        /// Row 7 is the last row. Adding an eighth means repeating all five registrations and
        /// wrappers, the backing field for its brush, and its defaults in the constructor.
        /// </summary>
        public IBrush Legenda07Cor
        {
            get => legenda07Cor;
            set => SetAndRaise(Legenda07CorProperty, ref legenda07Cor, value);
        }

        public static readonly StyledProperty<string> Hectares07Property =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Hectares07));

        public static readonly StyledProperty<string> Percentual07Property =
            AvaloniaProperty.Register<LegendasFertil, string>(nameof(Percentual07));

        public string Legenda07De
        {
            get => GetValue(Legenda07DeProperty);
            set => SetValue(Legenda07DeProperty, value);
        }

        public string Legenda07Ate
        {
            get => GetValue(Legenda07AteProperty);
            set => SetValue(Legenda07AteProperty, value);
        }

        public string Hectares07
        {
            get => GetValue(Hectares07Property);
            set => SetValue(Hectares07Property, value);
        }

        public string Percentual07
        {
            get => GetValue(Percentual07Property);
            set => SetValue(Percentual07Property, value);
        }

        //Registrando Visibilidade da Coluna Percentual
        public static readonly StyledProperty<bool> PercentualVisivelProperty =
        AvaloniaProperty.Register<LegendasFertil, bool>(nameof(PercentualVisivel));

        /// <summary>
        /// The constructor never sets this flag, so it keeps the bool default of false until a
        /// caller or binding sets it.
        /// </summary>
        public bool PercentualVisivel
        {
            get => GetValue(PercentualVisivelProperty);
            set => SetValue(PercentualVisivelProperty, value);
        }

        /// <summary>
        /// Every assignment below goes through a property setter on this instance before any
        /// template is applied. A binding or attribute set on the instance afterwards replaces
        /// these values.
        /// </summary>
        public LegendasFertil()
        {
            //Definindo os Titulos
            Titulo01 = "Kg/ha";
            // The titles are literal text, so changing the units shown means setting these
            // properties from outside or editing them here.
            Titulo02 = "ha";
            Titulo03 = "%";

            //Definindo o Tipo Desvio
            TipoDesvio = "1";

            //Definindo os valores iniciais das Cores em Hexadecimal
            Legenda01Cor = new SolidColorBrush(Color.Parse("#D1D3D4"), 1);
            // Color.Parse throws on a string it cannot read, so a malformed hex literal here would
            // make creating the control fail. The second argument, 1, is the brush opacity, which
            // makes it fully opaque.
            Legenda02Cor = new SolidColorBrush(Color.Parse("#75CE27"), 1);
            Legenda03Cor = new SolidColorBrush(Color.Parse("#3B5B10"), 1);
            Legenda04Cor = new SolidColorBrush(Color.Parse("#FFC140"), 1);
            Legenda05Cor = new SolidColorBrush(Color.Parse("#FFA401"), 1);
            Legenda06Cor = new SolidColorBrush(Color.Parse("#F67200"), 1);
            Legenda07Cor = new SolidColorBrush(Color.Parse("#E20613"), 1);

            //Definindo Valores Iniciais
            Legenda01De = "4.1";
            // Row 1 spans 4.1 to 4.3, and each later row steps by 0.2: row 2 runs from "4.30" to
            // "4.5" and row 3 from "4.50" to "4.7". Each row's lower text equals in value the
            // upper text of the row before, so the seven ranges cover 4.1 to 5.5 with no gaps.
            // One-place and two-place texts are displayed exactly as written.
            Legenda01Ate = "4.3";

            Legenda02De = "4.30";
            Legenda02Ate = "4.5";

            Legenda03De = "4.50";
            Legenda03Ate = "4.7";

            Legenda04De = "4.70";
            Legenda04Ate = "4.9";

            Legenda05De = "4.90";
            Legenda05Ate = "5.1";

            Legenda06De = "5.10";
            Legenda06Ate = "5.3";

            // Range 7 continues the 0.2 steps, 5.30 to 5.5.
            Legenda07De = "5.30";
            Legenda07Ate = "5.5";

            // Sample areas use a comma as the decimal separator, unlike the range texts above.
            // They are never parsed, so no culture setting changes how they appear.
            Hectares01 = "0,01";
            Hectares02 = "19,35";
            Hectares03 = "18";
            Hectares04 = "17,81";
            Hectares05 = "20,41";
            Hectares06 = "8";
            Hectares07 = "18,07";

            // Sample percentages are also comma-separated text. Nothing here totals them or checks
            // them against the hectares above.
            Percentual01 = "6";
            Percentual02 = "15,25";
            Percentual03 = "14";
            Percentual04 = "10,73";
            Percentual05 = "13,73";
            Percentual06 = "2";
            Percentual07 = "14,04";

        }

        /// <summary>
        /// Only forwards to the base class, which builds the template's visual tree. No named
        /// template parts are looked up, so all content reaches the template through bindings to
        /// the properties above. If parts are ever needed, they can be found in e.NameScope after
        /// this base call.
        /// </summary>
        protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
        {
            base.OnApplyTemplate(e);
        }
    }
}
