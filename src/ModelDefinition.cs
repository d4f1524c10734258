using System.Collections.Generic;

/// <summary>
/// One named model of a spec (from the models group of a design script): the priors whose ratios
/// to the first constraint prior are reported (Components, each with a weight), and the constraint
/// priors. A definition with explicit weights is "dirty" and gets an extra weighted row in the
/// reports.
/// </summary>
public class ModelDefinition
{
    private string name;
    private List<Ngene.Prior> components = new List<Ngene.Prior>();
    private List<string> componentLabels = new List<string>();
    private List<double> weights = new List<double>();
    private List<Ngene.Prior> constraints = new List<Ngene.Prior>();
    private List<string> constraintLabels = new List<string>();
    private bool isDirty;

    public ModelDefinition(string name)
    {
        this.name = name;
    }

    public string Name
    {
        get { return name; }
    }

    public List<Ngene.Prior> Components
    {
        get { return components; }
    }

    /// <summary>
    /// One weight per component, in the same order.
    /// </summary>
    public List<double> Weights
    {
        get { return weights; }
    }

    public List<Ngene.Prior> Constraints
    {
        get { return constraints; }
    }

    /// <summary>
    /// The names under which the constraints were given, in the same order.
    /// </summary>
    public List<string> ConstraintLabels
    {
        get { return constraintLabels; }
    }

    /// <summary>
    /// True once a component was added with an explicit weight.
    /// </summary>
    public bool IsDirty
    {
        get { return isDirty; }
    }

    /// <summary>
    /// Adds a component with weight 1.
    /// </summary>
    public void Add(Ngene.Prior prior, string label)
    {
        components.Add(prior);
        componentLabels.Add(label);
        weights.Add(1d);
    }

    public void AddWeighted(Ngene.Prior prior, string label, double weight)
    {
        components.Add(prior);
        componentLabels.Add(label);
        weights.Add(weight);
        isDirty = true;
    }

    public void AddConstraint(Ngene.Prior prior, string label)
    {
        constraints.Add(prior);
        constraintLabels.Add(label);
    }

    /// <summary>
    /// The display label of every component as the spec names it, in component order.
    /// </summary>
    public List<string> GetLabels(DesignSpec spec)
    {
        List<string> labels = new List<string>();
        foreach (Ngene.Prior prior in components)
        {
            labels.Add(prior.Label(spec));
        }
        return labels;
    }
}
