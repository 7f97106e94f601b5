/*
 * Builds in code the item controls for the work-map lists: a checkable alarm row and a plain text
 * row. No binding names a source, so each one resolves against the DataContext of the list item
 * that receives the control.
 */
using Avalonia.VisualTree;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Primitives;
using Solribex.Apresentacao.Avalonia.Preview;
using Avalonia.Markup.Xaml;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Mapas;
using Solribex.Presentation.View;
using Avalonia.Controls.Shapes;
using Avalonia.Media;
using System.ComponentModel.DataAnnotations.Schema;
using Avalonia.Input;
using Avalonia.Layout;
using Solribex.Maquina.Agromapas.Apresentacao.Resources;
using Avalonia;
using Avalonia.Data;
using Avalonia.Media.Immutable;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Models;

namespace Solribex.Maquina.Agromapas.Apresentacao.Mapas
{
    public partial class ApresentacaoMapaTrabalho
	{
        private Control CriarItemAlarme()
        {
            var checkBox = new CheckBox();
            // Click fires on user clicks, not when the two-way binding sets IsChecked from the
            // item, so the handler reacts only to toggles made by the user.
            checkBox.Click += CheckBox_On_Checked_Alarm;
            checkBox.Bind(ToggleButton.IsCheckedProperty, new Binding("Selecionado") { Mode = BindingMode.TwoWay });
            checkBox.Bind(Visual.IsVisibleProperty, new Binding("Visivel"));

            var painel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 20
            };
            checkBox.Content = painel;

            var indicador = new Ellipse
            {
                Width = 15,
                Height = 15
            };
            indicador.Bind(Shape.FillProperty, new Binding("Cor"));
            painel.Children.Add(indicador);

            var titulo = new Label
            {
                FontSize = 14
            };
            titulo.Bind(ContentControl.ContentProperty, new Binding("Nome"));
            painel.Children.Add(titulo);

            var descricao = new Label
            {
                FontSize = 11,
                Foreground = new ImmutableSolidColorBrush(0xFF333333)
            };
            descricao.Bind(ContentControl.ContentProperty, new Binding("Descricao"));
            painel.Children.Add(descricao);

            return checkBox;
        }

        /// <summary>
        /// Static because, unlike the alarm row, it hooks no instance handler.
        /// </summary>
        private static Control CriarItemTexto()
        {
            var label = new Label();
            // A Binding with no path binds the item itself, so the label shows the whole object.
            label.Bind(ContentControl.ContentProperty, new Binding());
            return label;
        }
	}
}
