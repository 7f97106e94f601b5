/*
 * Code-behind for an Avalonia work-map view that connects controls to its presentation model. The
 * constructor makes the console follow new output, points the model's perspective command at the
 * 3D map, and subscribes to the model's process start and finish events. When a process finishes,
 * every side panel is expanded. Both checkbox handlers run the same section-work update, wrapped
 * in a busy flag that blocks overlapping runs.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media;
using System;
using System.Diagnostics;
using Solribex;
using Solribex.Apresentacao.Avalonia.Preview;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Mapas;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Models;
using Solribex.Presentation.View;

namespace Solribex.Maquina.Agromapas.Apresentacao.Mapas
{
    public partial class ApresentacaoMapaTrabalho :

        UserControl<ModeloApresentacaoMapaTrabalho,
                    GeradorMapaParametros,
                    Void>
    {

        public ApresentacaoMapaTrabalho(){


            InitializeComponent();


            // The handler is attached to ConsoleMessages but scrolls Console, so growth of the
            // message area keeps the console at its last line.
            this.ConsoleMessages.SizeChanged += Console_SizeChanged;
            // Mapa3D is a named control filled in by InitializeComponent, so this must come after
            // that call.
            ModeloApresentacao.ComandoChangePerspective = new SynchronizedCommand(Mapa3D.ChangeView, SynchronizationBehavior.UI);
            this.ModeloApresentacao.FinalizouProcesso += ModeloApresentacao_FinalizouProcesso;
            this.ModeloApresentacao.IniciaProcesso += ModeloApresentacao_IniciaProcesso;
        }

        protected override void OnLoaded(RoutedEventArgs e)
        {
            base.OnLoaded(e);
            ModeloApresentacao.Log($"OnLoaded {ModeloApresentacao.EstaProcessando}").NoSync();
        }


        private void PaneToggleButton_Click(object? sender, RoutedEventArgs e)
        {
            OutsidePanel.IsPaneOpen = !OutsidePanel.IsPaneOpen;
        }



        private void ModeloApresentacao_FinalizouProcesso(object? sender, EventArgs e)
        {
            ModeloApresentacao.Log($"ModeloApresentacao_FinalizouProcesso {ModeloApresentacao.EstaProcessando}").NoSync();
            // Reopens all six expanders after each finished process, even ones the user collapsed.
            ExpanderPeriodo.IsExpanded = true; ExpanderVeiculos.IsExpanded = true; ExpanderLegenda.IsExpanded = true; ExpanderTrabalho.IsExpanded = true; ExpanderIndicadores.IsExpanded = true; ExpanderAlarmes.IsExpanded = true;
        }
        private void ModeloApresentacao_IniciaProcesso(object? sender, EventArgs e)
        {
            ModeloApresentacao.Log($"ModeloApresentacao_IniciaProcesso {ModeloApresentacao.EstaProcessando}").NoSync();
        }

        private void Console_SizeChanged(object sender, Avalonia.Controls.SizeChangedEventArgs e)
        {
            // Width-only changes are ignored.
            if (e.HeightChanged)
            {
                Console.ScrollToEnd();
            }
        }

        private async void CheckBox_On_Checked(object? sender, RoutedEventArgs e)
        {
            // A check made while busy is dropped rather than queued.
            if (ModeloApresentacao.EstaProcessando) return;
            AbreFechaAguarde();
            // Awaited, so the indicator and the guard hold until UpdateSectionWorks has finished.
            await ModeloApresentacao.UpdateSectionWorks().WithSync();
            AbreFechaAguarde();
        }

        private async void CheckBox_On_Checked_Alarm(object? sender, RoutedEventArgs e)
        {
            // Same guard and update as CheckBox_On_Checked.
            if (ModeloApresentacao.EstaProcessando) return;
            AbreFechaAguarde();
            await ModeloApresentacao.UpdateSectionWorks().WithSync();
            AbreFechaAguarde();
        }

        private void AbreFechaAguarde()
        {
            // Flips rather than sets, so callers must pair calls: false becomes true before the
            // await, then true becomes false after it.
            ModeloApresentacao.EstaProcessando = !ModeloApresentacao.EstaProcessando;
            // Raised by name so that bindings on EstaProcessando see the new value.
            ModeloApresentacao.TriggerPropertyChanged("EstaProcessando").WithSync();
            Debug.WriteLine($"->>>> ModeloApresentacao.EstaProcessando = {ModeloApresentacao.EstaProcessando}");
        }
    }
}
