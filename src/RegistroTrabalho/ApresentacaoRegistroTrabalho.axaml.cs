/*
 * Code-behind for a grid of work records, with handlers for row selection, a search button and a
 * record-count selector that call into the view model. Each handler returns at once if the view
 * model's EstaAtualizandoTrabalho flag is set. Otherwise it sets the flag through
 * AbreFechaAguarde, does its work and clears the flag. The flag is shared state that keeps the
 * handlers from overlapping, including nested calls raised while one is running.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.Templates;
using Solribex.Apresentacao.Avalonia.Buttons.RadioButtons;
using Solribex.Apresentacao.Avalonia.PopUp.LoadingBar;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Models;
using Solribex.Apresentacao.Avalonia.Inputs;
using Solribex.Apresentacao.Avalonia.Preview;
using Solribex.Maquina.Agromapas.ModeloApresentacao.RegistroTrabalho;
using Solribex.Maquina.Apresentacao.ModeloApresentacaoLogin;
using System;
using System.Diagnostics;

namespace Solribex.Maquina.Agromapas.Apresentacao.RegistroTrabalho
{
    public partial class ApresentacaoRegistroTrabalho : UserControl<ModeloApresentacaoRegistroTrabalho, Void,
        ActionModeloApresentacao>
    {
        public ApresentacaoRegistroTrabalho()
        {
            InitializeComponent();
            DataGridTrabalhos.Sorting += DataGridTrabalhos_Sorting;
            DataGridTrabalhos.SelectionChanged += DataGridTrabalhos_SelectionChanged;
        }

        protected override void OnLoaded(RoutedEventArgs e)
        {
            base.OnLoaded(e);
        }

        private void DataGridTrabalhos_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // While another handler has the flag set, selection events are ignored, including any
            // raised by the ItemsSource reset below.
            if (ModeloApresentacao.EstaAtualizandoTrabalho)
                return;

            AbreFechaAguarde(true);
            if (e?.Source != null && e.AddedItems != null)
            {
                if (e.AddedItems.Count > 0 && !e.AddedItems[0].IsNull())
                {
                    // This cast assumes the grid rows are TrabalhoDadosGrid; a row of another type
                    // throws InvalidCastException.
                    var linha = (TrabalhoDadosGrid)e.AddedItems[0];
 
                    // The row is matched to the model's list by IdTrabalho; because of the break,
                    // only the first match is selected if ids repeat.
                    foreach (var trabalho in ModeloApresentacao.ListaTrabalho)
                    {
                        if (trabalho.IdTrabalho == linha.IdTrabalho)
                        {
                            ModeloApresentacao.SelecionaTrabalho(trabalho);
                            // Setting ItemsSource to null and back to the same collection makes
                            // the grid rebuild its rows after SelecionaTrabalho.
                            var item = DataGridTrabalhos.ItemsSource;
                            DataGridTrabalhos.ItemsSource = null;
                            DataGridTrabalhos.ItemsSource = item;
                            break;
                        }
                    }
                }
            }
            AbreFechaAguarde(false);
        }

        private void BotaoBuscar_Click(object sender, RoutedEventArgs e)
        {
            if (ModeloApresentacao.EstaAtualizandoTrabalho)
                return;

            AbreFechaAguarde(true);

            ModeloApresentacao.ComandoBuscarTrabalhos.Execute(sender);
            
             AbreFechaAguarde(false);
        }

        private void DataGridTrabalhos_Sorting(object sender, DataGridColumnEventArgs e)
        {
        }

        private void OnQuantidadeRegistrosItem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ModeloApresentacao.EstaAtualizandoTrabalho)
                return;

            AbreFechaAguarde(true);
            // The flag stays set until this call returns.
            ModeloApresentacao.AtualizarTrabalhos().WithSync();
            AbreFechaAguarde(false);
        }

        private void AbreFechaAguarde(bool estado)
        {
            // The value is assigned before the notification so that listeners read the new state.
            ModeloApresentacao.EstaAtualizandoTrabalho = estado;
            ModeloApresentacao.TriggerPropertyChanged(nameof(ModeloApresentacao.EstaAtualizandoTrabalho)).WithSync();
            System.Diagnostics.Debug.WriteLine($"->>>> ModeloApresentacao.EstaAtualizandoTrabalho = {ModeloApresentacao.EstaAtualizandoTrabalho}");
        }
    }

}
