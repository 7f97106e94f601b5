/*
 * Defines a templated Avalonia control that holds the data for a seven-row legend: each row has a
 * text range (De/Ate), a fill brush, an area text (Hectares) and a percentage text, plus three
 * column titles and a few flags. The control does no computing or parsing; its template reads
 * these values through the registered properties, so changes made by bindings or code reach the
 * visuals through Avalonia's property system. Text values go through styled properties, while the
 * seven row brushes go through direct properties backed by private fields. The constructor fills
 * every row with preset text and colours, and callers or bindings replace them afterwards.
 */
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Media;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Mapas;
using System.Collections.Generic;

namespace Solribex.Maquina.Agromapas.Apresentacao.Componentes;

/// <summary>
/// Has no logic beyond property storage; its look comes entirely from a control template applied by
/// a style, so any new visible value needs both a property here and a matching binding in that
/// template.
/// </summary>
public class LegendasVeiculos : TemplatedControl
{
    /// <summary>
    /// Backing fields for the seven direct brush properties. Each starts as a new empty
    /// SolidColorBrush, so a getter never returns null even before the constructor runs, and the
    /// constructor then replaces each one.
    /// </summary>
    IBrush legenda01Cor = new SolidColorBrush();
    IBrush legenda02Cor = new SolidColorBrush();
    IBrush legenda03Cor = new SolidColorBrush();
    IBrush legenda04Cor = new SolidColorBrush();
    IBrush legenda05Cor = new SolidColorBrush();
    IBrush legenda06Cor = new SolidColorBrush();
    IBrush legenda07Cor = new SolidColorBrush();

    /// <summary>
    /// Its default array is built once when the class loads and is stored as the property's default
    /// value, so instances that never set ListaDados all read that same array object. Of the three
    /// entries, only the first has its eighth argument true and only the last has its ninth
    /// argument true.
    /// </summary>
    public static readonly StyledProperty<IEnumerable<LegendaFixaMapa>> ListaDadosProperty = AvaloniaProperty.Register<LegendasVeiculos, IEnumerable<LegendaFixaMapa>>(nameof(ListaDados), new []
    {
        new LegendaFixaMapa("Guia", 1.5f, 5.0f, 10, 10.0f, 5, 10, true, false),
        new LegendaFixaMapa("Guia", 5.0f, 15.0f, 10, 100.0f, 50, 100, false, false),
        new LegendaFixaMapa("Guia", 15.0f, 50.0f, 10, 5.0f, 2, 5, false, true),
    });

    /// <summary>
    /// Neither SinalFirst nor SinalLast is set by the constructor, so both stay null until a
    /// binding or caller assigns them.
    /// </summary>
    public static readonly StyledProperty<string> SinalFirstProperty = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(SinalFirst));

    public static readonly StyledProperty<string> SinalLastProperty = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(SinalLast));

    public static readonly StyledProperty<string> Titulo01Property = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Titulo01));

    public static readonly StyledProperty<string> Titulo02Property = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Titulo02));

    public static readonly StyledProperty<string> Titulo03Property = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Titulo03));

    /// <summary>
    /// The constructor sets TipoDesvio to the text "1"; the control never reads or interprets the
    /// value itself, so whatever depends on it lives in the template or in the callers.
    /// </summary>
    public static readonly StyledProperty<string> TipoDesvioProperty = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(TipoDesvio));

    public static readonly StyledProperty<string> Legenda01DeProperty = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Legenda01De));

    public static readonly StyledProperty<string> Legenda01AteProperty = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Legenda01Ate));

    /// <summary>
    /// A direct property reads and writes the field through the given lambdas, and the setter
    /// lambda goes through the Legenda01Cor property so that SetAndRaise sends the change notice.
    /// The same pattern repeats for rows 02 to 07.
    /// </summary>
    public static readonly DirectProperty<LegendasVeiculos, IBrush> Legenda01CorProperty = AvaloniaProperty.RegisterDirect<LegendasVeiculos, IBrush>(nameof(Legenda01Cor), o => o.Legenda01Cor, (o, v) => o.Legenda01Cor = v);

    public static readonly StyledProperty<string> Hectares01Property = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Hectares01));

    public static readonly StyledProperty<string> Percentual01Property = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Percentual01));

    public static readonly StyledProperty<string> Legenda02DeProperty = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Legenda02De));

    public static readonly StyledProperty<string> Legenda02AteProperty = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Legenda02Ate));

    public static readonly DirectProperty<LegendasVeiculos, IBrush> Legenda02CorProperty = AvaloniaProperty.RegisterDirect<LegendasVeiculos, IBrush>(nameof(Legenda02Cor), o => o.Legenda02Cor, (o, v) => o.Legenda02Cor = v);

    public static readonly StyledProperty<string> Hectares02Property = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Hectares02));

    public static readonly StyledProperty<string> Percentual02Property = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Percentual02));

    public static readonly StyledProperty<string> Legenda03DeProperty = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Legenda03De));

    public static readonly StyledProperty<string> Legenda03AteProperty = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Legenda03Ate));

    public static readonly DirectProperty<LegendasVeiculos, IBrush> Legenda03CorProperty = AvaloniaProperty.RegisterDirect<LegendasVeiculos, IBrush>(nameof(Legenda03Cor), o => o.Legenda03Cor, (o, v) => o.Legenda03Cor = v);

    public static readonly StyledProperty<string> Hectares03Property = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Hectares03));

    public static readonly StyledProperty<string> Percentual03Property = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Percentual03));

    public static readonly StyledProperty<string> Legenda04DeProperty = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Legenda04De));

    public static readonly StyledProperty<string> Legenda04AteProperty = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Legenda04Ate));

    public static readonly DirectProperty<LegendasVeiculos, IBrush> Legenda04CorProperty = AvaloniaProperty.RegisterDirect<LegendasVeiculos, IBrush>(nameof(Legenda04Cor), o => o.Legenda04Cor, (o, v) => o.Legenda04Cor = v);

    public static readonly StyledProperty<string> Hectares04Property = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Hectares04));

    public static readonly StyledProperty<string> Percentual04Property = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Percentual04));

    public static readonly StyledProperty<string> Legenda05DeProperty = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Legenda05De));

    public static readonly StyledProperty<string> Legenda05AteProperty = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Legenda05Ate));

    public static readonly DirectProperty<LegendasVeiculos, IBrush> Legenda05CorProperty = AvaloniaProperty.RegisterDirect<LegendasVeiculos, IBrush>(nameof(Legenda05Cor), o => o.Legenda05Cor, (o, v) => o.Legenda05Cor = v);

    public static readonly StyledProperty<string> Hectares05Property = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Hectares05));

    public static readonly StyledProperty<string> Percentual05Property = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Percentual05));

    public static readonly StyledProperty<string> Legenda06DeProperty = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Legenda06De));

    public static readonly StyledProperty<string> Legenda06AteProperty = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Legenda06Ate));

    public static readonly DirectProperty<LegendasVeiculos, IBrush> Legenda06CorProperty = AvaloniaProperty.RegisterDirect<LegendasVeiculos, IBrush>(nameof(Legenda06Cor), o => o.Legenda06Cor, (o, v) => o.Legenda06Cor = v);

    public static readonly StyledProperty<string> Hectares06Property = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Hectares06));

    public static readonly StyledProperty<string> Percentual06Property = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Percentual06));

    public static readonly StyledProperty<string> Legenda07DeProperty = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Legenda07De));

    public static readonly StyledProperty<string> Legenda07AteProperty = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Legenda07Ate));

    public static readonly DirectProperty<LegendasVeiculos, IBrush> Legenda07CorProperty = AvaloniaProperty.RegisterDirect<LegendasVeiculos, IBrush>(nameof(Legenda07Cor), o => o.Legenda07Cor, (o, v) => o.Legenda07Cor = v);
    
    public static readonly StyledProperty<string> Hectares07Property = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Hectares07));

    public static readonly StyledProperty<string> Percentual07Property = AvaloniaProperty.Register<LegendasVeiculos, string>(nameof(Percentual07));

    /// <summary>
    /// Not set in the constructor, so it keeps the bool default of false unless a binding or style
    /// supplies another value.
    /// </summary>
    public static readonly StyledProperty<bool> PercentualVisivelProperty = AvaloniaProperty.Register<LegendasVeiculos, bool>(nameof(PercentualVisivel));

    /// <summary>
    /// Assigns every row through the public setters, so each styled value is stored at local-value
    /// priority. Avalonia ranks local values above style setters, so a style cannot override these
    /// presets; only a binding, a direct assignment or ClearValue can.
    /// </summary>
    public LegendasVeiculos() 
    {
        // The three column titles are plain texts shown as given; changing units here changes only
        // the labels, not any value.
        Titulo01 = "Kg/ha";
        Titulo02 = "ha";
        Titulo03 = "%";
        TipoDesvio = "1";
        
        // Color.Parse throws if a string is not a valid colour, so a malformed hex literal here
        // makes construction of the control fail. Each new brush is passed through its property
        // setter, so a change notice is raised and the template picks it up.
        Legenda01Cor = new SolidColorBrush(Color.Parse("#D1D3D4"));
        Legenda02Cor = new SolidColorBrush(Color.Parse("#75CE27"));
        Legenda03Cor = new SolidColorBrush(Color.Parse("#3B5B10"));
        Legenda04Cor = new SolidColorBrush(Color.Parse("#FFC140"));
        Legenda05Cor = new SolidColorBrush(Color.Parse("#FFA401"));
        Legenda06Cor = new SolidColorBrush(Color.Parse("#F67200"));
        Legenda07Cor = new SolidColorBrush(Color.Parse("#E20613"));

        // Each row's lower bound repeats the previous row's upper bound (row 01 ends at "4.3", row
        // 02 starts at "4.30"). The values are only strings, so nothing checks that the ranges are
        // ordered, contiguous or numeric.
        Legenda01De = "4.1";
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
        
        Legenda07De = "5.30";
        Legenda07Ate = "5.5";

        // The area and percentage texts use a comma as the decimal separator, while the range
        // texts above use a dot. The strings are displayed as they are, so the format seen on
        // screen is whatever the caller supplies.
        Hectares01 = "0,01";
        Hectares02 = "19,35";
        Hectares03 = "18";
        Hectares04 = "17,81";
        Hectares05 = "20,41";
        Hectares06 = "8";
        Hectares07 = "18,07";

        Percentual01 = "6";
        Percentual02 = "15,25";
        Percentual03 = "14";
        Percentual04 = "10,73";
        Percentual05 = "13,73";
        Percentual06 = "2";
        Percentual07 = "14,04";
        
    }

    /// <summary>
    /// Setting this to a new collection raises a change for the whole property. Nothing in this
    /// control watches the items, so adding to or removing from the same collection raises no
    /// change here.
    /// </summary>
    public IEnumerable<LegendaFixaMapa> ListaDados
    {
        get => GetValue(ListaDadosProperty);
        set => SetValue(ListaDadosProperty, value);
    }

    public string Titulo01
    {
        get => GetValue(Titulo01Property);
        set => SetValue(Titulo01Property, value);
    }
    
    /// <summary>
    /// SinalFirst and SinalLast sit apart from the numbered rows; the control only stores them and
    /// leaves their use to the template.
    /// </summary>
    public string SinalFirst
    {
        get => GetValue(SinalFirstProperty);
        set => SetValue(SinalFirstProperty, value);
    }
    public string SinalLast
    {
        get => GetValue(SinalLastProperty);
        set => SetValue(SinalLastProperty, value);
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

    public string TipoDesvio
    {
        get => GetValue(TipoDesvioProperty);
        set => SetValue(TipoDesvioProperty, value);
    }
    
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

    /// <summary>
    /// Unlike the text properties, the brushes live in plain fields, so the getter returns the
    /// field without a lookup in the property store.
    /// </summary>
    public IBrush Legenda01Cor
    {
        get => legenda01Cor;
        // SetAndRaise writes the field and raises PropertyChanged only when the new brush differs
        // from the current one. Assigning the same brush object again therefore sends no notice,
        // and changing a colour inside an existing mutable brush does not go through this setter
        // at all.
        set => SetAndRaise(Legenda01CorProperty, ref legenda01Cor, value);
    }

    /// <summary>
    /// Hectares01 and Percentual01 close row 01. Rows 02 to 07 below repeat the same five members
    /// (De, Ate, Cor, Hectares, Percentual) with only the number changed, and the template must
    /// bind each set by name.
    /// </summary>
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

    public IBrush Legenda02Cor
    {
        get => legenda02Cor;
        set => SetAndRaise(Legenda02CorProperty, ref legenda02Cor, value);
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

    public IBrush Legenda03Cor
    {
        get => legenda03Cor;
        set => SetAndRaise(Legenda03CorProperty, ref legenda03Cor, value);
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

    public IBrush Legenda04Cor
    {
        get => legenda04Cor;
        set => SetAndRaise(Legenda04CorProperty, ref legenda04Cor, value);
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

    public IBrush Legenda05Cor
    {
        get => legenda05Cor;
        set => SetAndRaise(Legenda05CorProperty, ref legenda05Cor, value);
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

    public IBrush Legenda06Cor
    {
        get => legenda06Cor;
        set => SetAndRaise(Legenda06CorProperty, ref legenda06Cor, value);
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

    /// <summary>
    /// Row 07 is the last one, so a legend with more ranges would need a new set of five properties
    /// and matching template bindings. A legend with fewer ranges still has all seven rows filled
    /// by the constructor presets.
    /// </summary>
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

    /// <summary>
    /// Same field-backed pattern as the other rows. The constructor gives row 07 the last of the
    /// seven preset colours.
    /// </summary>
    public IBrush Legenda07Cor
    {
        get => legenda07Cor;
        set => SetAndRaise(Legenda07CorProperty, ref legenda07Cor, value);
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

    /// <summary>
    /// A bool that the control stores but never reads itself, so it affects only whatever the
    /// template binds to it.
    /// </summary>
    public bool PercentualVisivel
    {
        get => GetValue(PercentualVisivelProperty);
        set => SetValue(PercentualVisivelProperty, value);
    }

    /// <summary>
    /// Only delegates to the base class and looks up no named parts in the template, so all
    /// connections between this control and its visuals must be made by bindings inside the
    /// template.
    /// </summary>
    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);
    }

}
