using System.Globalization;
using System.Text.Json.Serialization;
using Torvovex.Translation;

namespace Torvovex.Base;

/// <summary>
/// A named entry of a data list in the settings. Each kind names its values (at most three) so
/// that one editor serves them all.
/// </summary>
public class DataSet
{
    public string Name { get; set; } = "";

    [JsonIgnore]
    public virtual string[] ValueLabels => [];

    /// <summary>
    /// The kind's values in the order of ValueLabels.
    /// </summary>
    [JsonIgnore]
    public virtual double[] Values { get => []; set { } }

    [JsonIgnore]
    public string Info => string.Join(", ", ValueLabels.Select((label, i) => $"{label}: {Values[i].ToString(CultureInfo.CurrentCulture)}"));

    public DataSet Copy() => (DataSet)MemberwiseClone();

    public DataSet CreateNew() => (DataSet)Activator.CreateInstance(GetType())!;
}

/// <summary>
/// A material with its density in t/m³.
/// </summary>
public class MaterialData : DataSet
{
    public double Density { get; set; }

    public MaterialData() { }

    public MaterialData(string name, double density)
    {
        Name = name;
        Density = density;
    }

    [JsonIgnore]
    public override string[] ValueLabels => [AppResources.DensityLabel];

    [JsonIgnore]
    public override double[] Values { get => [Density]; set => Density = value[0]; }
}

/// <summary>
/// Paving with its weight in kg/m² and its pieces per m².
/// </summary>
public class PavingData : DataSet
{
    public double Weight { get; set; }
    public double Pieces { get; set; }

    public PavingData() { }

    public PavingData(string name, double weight, double pieces)
    {
        Name = name;
        Weight = weight;
        Pieces = pieces;
    }

    [JsonIgnore]
    public override string[] ValueLabels => [AppResources.WeightPerSquareMeter, AppResources.PiecesPerSquareMeter];

    [JsonIgnore]
    public override double[] Values { get => [Weight, Pieces]; set { Weight = value[0]; Pieces = value[1]; } }
}

/// <summary>
/// A binder with the water content in % that one % of it takes away, at least and at most.
/// </summary>
public class BinderData : DataSet
{
    public double ReductionMin { get; set; }
    public double ReductionMax { get; set; }

    public BinderData() { }

    public BinderData(string name, double reductionMin, double reductionMax)
    {
        Name = name;
        ReductionMin = reductionMin;
        ReductionMax = reductionMax;
    }

    [JsonIgnore]
    public override string[] ValueLabels => [AppResources.ReductionMinLabel, AppResources.ReductionMaxLabel];

    [JsonIgnore]
    public override double[] Values { get => [ReductionMin, ReductionMax]; set { ReductionMin = value[0]; ReductionMax = value[1]; } }
}
