/*
 * Holds one candidate design: its design matrices, the scenarios and layers built on them, and the
 * counters and flags a search keeps for each candidate. Scoring runs through MeasureFor, which
 * maps each condition of the shared ReportOptions to a measure found on a scenario or a layer.
 * EvaluateWeighted sums those measures times their weights, and IsBetterThan, Format and
 * ToDataTable all rest on that sum. Clone rebuilds the node, scenario and layer lists for the copy
 * and rewires each cloned node to it, while all other fields come over through MemberwiseClone.
 * LoadMeasures rebuilds the distinct measure list that HasViolations, HasUnsetMeasures and
 * RecordViolation scan, and BuildPropertyElements turns the whole candidate into an ordered tree
 * of report elements, each backed by a table accessor.
 */
using System;
using System.Configuration;
using System.Data;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// One candidate design. Nodes holds every design matrix, VisibleNodes only those whose Space.Truncated is
/// false. Groups holds the scenarios and Pairings the layers. Sorting is by the stored Score;
/// IsBetterThan compares by fresh evaluation instead.
/// </summary>
public class Candidate : ICloneable, IComparable
{
    #region Private Members
    /// <summary>
    /// Shared settings whose Conditions, IndentLevel, Precision and LimitRange drive scoring,
    /// formatting and registration. The constructor sets it, and nothing in this class checks it
    /// for null before reading it.
    /// </summary>
    private ReportOptions model;
    /// <summary>
    /// Raised by one on every RecordViolation call, whether or not a violation is found.
    /// </summary>
    protected ulong revisionCount;
    /// <summary>
    /// Raised by at most one per RecordViolation call, and only when some loaded measure reports
    /// details.
    /// </summary>
    private int violationCount;
    private bool isValid;
    private DateTime createdAt;
    public int index;
    private DateTime lastModified;
    protected bool isTouched;
    private double threshold;
    private bool isFrozen;
    private bool isRegistered;
    /// <summary>
    /// Set through SetSnapshot. A clone shares the same handler object, because MemberwiseClone
    /// copies the reference.
    /// </summary>
    public ProgressHandler snapshot;
    /// <summary>
    /// Cache rebuilt from scratch by every LoadMeasures call. It holds each resolved measure once,
    /// in the order the conditions first reach it. A clone starts out sharing the original's list
    /// until one of them reloads.
    /// </summary>
    protected List<ChoiceModelBase> measures;
    /// <summary>
    /// Stored score used only by CompareTo. Nothing in this class computes it, so sorting reflects
    /// whatever value a caller last stored and not a fresh Evaluate.
    /// </summary>
    private double score;

    /// <summary>
    /// Every design matrix, in the order added. WriteTo and BuildPropertyElements walk this full
    /// list, including truncated ones.
    /// </summary>
    private List<DesignMatrix> nodes = new List<DesignMatrix>();
    /// <summary>
    /// Subset of nodes whose Space.Truncated was false when they were added or cloned.
    /// PickVisibleNode and FindNodeByName search only this list.
    /// </summary>
    private List<DesignMatrix> visibleNodes = new List<DesignMatrix>();
    private List<Scenario> groups = new List<Scenario>();
    private List<Layer> pairings = new List<Layer>();
    /// <summary>
    /// Starts at 1 for a new candidate and is copied unchanged by Clone.
    /// </summary>
    protected int version = 1;
    #endregion

    #region Public Properties

    /// <summary>
    /// The settings to which the design belongs.
    /// </summary>
    public ReportOptions Model
    {
        get { return model; }
        set { model = value; }
    }

    /// <summary>
    /// The setter replaces the list wholesale without touching VisibleNodes, so a caller that
    /// assigns it must keep VisibleNodes consistent itself, as Clone does.
    /// </summary>
    public List<DesignMatrix> Nodes
    {
        get { return nodes; }
        set { nodes = value; }
    }

    public List<DesignMatrix> VisibleNodes
    {
        get { return visibleNodes; }
        set { visibleNodes = value; }
    }

    public List<Scenario> Groups
    {
        get { return groups; }
        set { groups = value; }
    }

    public List<Layer> Pairings
    {
        get { return pairings; }
        set { pairings = value; }
    }

    /// <summary>
    /// Adds to both lists in one step so that VisibleNodes stays a subset of Nodes. The Truncated
    /// flag is read once, here: if it changes later, the node is not moved into or out of
    /// VisibleNodes.
    /// </summary>
    public void AddNode(DesignMatrix Design)
    {
        Nodes.Add(Design);

        if (!Design.Space.Truncated)
        {
            VisibleNodes.Add(Design);
        }
    }

    public void AddGroup(Scenario Response)
    {
        Groups.Add(Response);
    }

    public void AddPairing(Layer Function)
    {
        Pairings.Add(Function);
    }

    public ulong RevisionCount
    {
        get { return revisionCount; }
        set { revisionCount = value; }
    }

    public int ViolationCount
    {
        get { return violationCount; }
        set { violationCount = value; }
    }

    public bool IsValid
    {
        get { return isValid; }
        set { isValid = value; }
    }

    public DateTime CreatedAt
    {
        get { return createdAt; }
        set { createdAt = value; }
    }

    public int Version
    {
        get { return version; }
        set { version = value; }
    }

    public DateTime LastModified
    {
        get { return lastModified; }
        set { lastModified = value; }
    }

    public double Threshold
    {
        get { return threshold; }
        set { threshold = value; }
    }

    public bool IsFrozen
    {
        get { return isFrozen; }
        set { isFrozen = value; }
    }

    public bool IsRegistered
    {
        get { return isRegistered; }
        set { isRegistered = value; }
    }

    public void SetSnapshot(ProgressHandler Anchor)
    {
        snapshot = Anchor;
    }

    /// <summary>
    /// Plain stored value. Keep it up to date before sorting, since CompareTo reads nothing else.
    /// </summary>
    public double Score
    {
        get { return score; }
        set { score = value; }
    }
    #endregion

    #region Support Functions
    /// <summary>
    /// Implements the IComparable, providing a mechanism for comparing designs so they can be sorted.
    /// </summary>
    public int CompareTo(object objeValue)
    {
        // Orders by ascending Score through double.CompareTo, so the lowest score sorts first. A
        // null argument also fails the type test and throws the ArgumentException.
        if (objeValue is Candidate)
        {
            Candidate obj = (Candidate) objeValue;
            return this.Score.CompareTo(obj.Score);
        }
        else
        {
            throw (new ArgumentException("Comparison can only be done with Design classes."));
        }
    }
    #endregion

    #region Constructor/Destructor
    /// <param name="oData">The settings to which the design belongs.</param>
    public Candidate(ReportOptions oData)
    {
        // Only the settings are set here; the node, scenario and layer lists start empty through
        // their field initialisers, and callers fill them with AddNode, AddGroup and AddPairing.
        Model = oData;
    }

    #endregion


    #region ICloneable Members
    /// <summary>
    /// Implements the ICloneable. It creates a copy of the design.
    /// </summary>
    /// <returns>A copy of the design.</returns>
    object ICloneable.Clone()
    {
        return Clone();
    }

    /// <summary>
    /// Produces a candidate whose three collections are new lists of cloned members, while every
    /// other field, such as the settings, snapshot, counters and the registered flag, carries over
    /// from MemberwiseClone. A clone of a registered candidate therefore stays registered, and
    /// Register will not apply the limits to it again.
    /// </summary>
    public virtual Candidate Clone()
    {
        // MemberwiseClone copies field values only, so for a moment the copy still points at the
        // original's lists. The loops below replace them before the copy is returned.
        Candidate NewDesign = MemberwiseClone() as Candidate;
        List<DesignMatrix> lstNewDesigns = new List<DesignMatrix>();
        List<DesignMatrix> lstNonDummyDesigns = new List<DesignMatrix>();

        // Each node is cloned and pointed at the new candidate as its Evaluator. The visible list
        // is rebuilt from the clone's own Space.Truncated, so the copy keeps the same subset rule
        // as AddNode.
        foreach (DesignMatrix aqDesign in Nodes)
        {
            DesignMatrix CD = aqDesign.Clone();
            CD.Evaluator = NewDesign;
            // Wires each cloned node's Changed event to the new candidate's RefreshGroups, so a
            // change to a node refreshes the copy's scenarios and not the original's.
            CD.Changed += new ChangeHandler(NewDesign.RefreshGroups);
            lstNewDesigns.Add(CD);
            if (!CD.Space.Truncated)
            {
                lstNonDummyDesigns.Add(CD);
            }
        }

        // The new node lists are assigned before the scenarios and layers are cloned, so anything
        // CloneFor reads from NewDesign already sees the cloned nodes.
        NewDesign.Nodes = lstNewDesigns;
        NewDesign.VisibleNodes = lstNonDummyDesigns;


        List<Scenario> lstNewResponses = new List<Scenario>();

        foreach (Scenario ccResponse in Groups)
        {
            // Each scenario is cloned for the new candidate rather than copied by reference, so
            // the copy's scenarios belong to it. The layers below follow the same pattern.
            Scenario CR = ccResponse.CloneFor(NewDesign);
            lstNewResponses.Add(CR);
        }

        NewDesign.Groups = lstNewResponses;

        List<Layer> lstNewFunctions = new List<Layer>();

        foreach (Layer cdFunctions in Pairings)
        {
            Layer CF = cdFunctions.CloneFor(NewDesign);
            lstNewFunctions.Add(CF);
        }

        NewDesign.Pairings = lstNewFunctions;

        return NewDesign;
    }


    /// <summary>
    /// Mark design touched
    /// </summary>
    public void Touch()
    {
        // Uses local time from DateTime.Now for LastModified.
        isTouched = true;
        this.LastModified = DateTime.Now;
    }

    /// <summary>
    /// Update related groups.
    /// </summary>
    public void RefreshGroups(DesignMatrix aDesignDesign)
    {
        // The argument is not used: a change in any node refreshes every scenario, in list order.
        // Clone subscribes this method to each cloned node's Changed event.
        foreach (Scenario ccsResponse in Groups)
        {
            ccsResponse.Refresh();
        }
    }


    /// <summary>
    /// A null rival always loses. Otherwise both candidates are evaluated first, and the result
    /// then depends on IndentLevel: 1 means lower is better, 8 always prefers this one, and any
    /// other level means higher is better. Example: this=3 and other=5 gives true at level 1 and
    /// false at level 2.
    /// </summary>
    public bool IsBetterThan(Candidate cDesign, CancelCheck iRandomSeed)
    {
        if (cDesign == null) return true;

        // Both evaluations run before the IndentLevel test, so their cost is paid even at level 8,
        // where the result does not depend on them.
        double iUtilityA = this.Evaluate(iRandomSeed);
        double iUtilityB = cDesign.Evaluate(iRandomSeed);

        if (Model.IndentLevel == 1)
        {
            return iUtilityA < iUtilityB;
        }
        else if (Model.IndentLevel == 8)
        {
            // At level 8 the two values are not compared, so a non-null rival is always judged
            // worse.
            return true;
        }
        else
        {
            // For the higher-is-better levels, a score of Double.MaxValue on this side is treated
            // as not better, even against a lower rival. Format shows the same value as undefined.
            if (iUtilityA == Double.MaxValue) { return false; }

            return iUtilityA > iUtilityB;
        }
    }

    /// <summary>
    /// Evaluate design with regard to all conditions defined for the settings.
    /// </summary>
    public double Evaluate(CancelCheck iRandomSeed)
    {
        // Delegates to EvaluateWeighted with -1, so plain evaluation and weighted evaluation go
        // through one summing loop.
        return EvaluateWeighted(-1, iRandomSeed);
    }

    /// <summary>
    /// Evaluate design with regard to all conditions defined for the settings, weighting each result.
    /// </summary>
    public double EvaluateWeighted(double T, CancelCheck iRandomSeed)
    {
        // Starts at zero, so with no conditions the result is 0. Example: values 0.5 at weight 2
        // and 1.0 at weight 1 give 0.5*2 + 1.0*1 = 2.0.
        double dblSatisfaction = 0;
        foreach (Condition criterion in Model.Conditions)
        {
            // MeasureFor resolves the measure for each condition and throws ConfigurationException
            // when nothing matches, so one unresolvable condition aborts the whole evaluation.
            double dblSatisfactionWeighted = MeasureFor(criterion).i(criterion, iRandomSeed) * criterion.Weight;
            dblSatisfaction += dblSatisfactionWeighted;
        }

        return dblSatisfaction;
    }

    /// <summary>
    /// Turns the weighted score into display text. A score of Double.MaxValue becomes "undefined";
    /// a single condition with Error 4 is formatted by its own measure; a single condition with o 4
    /// is shown as a percentage; anything else is rounded to Model.Precision digits.
    /// </summary>
    public string Format(CancelCheck iRandomSeed)
    {
        double Satisfaction = Evaluate(iRandomSeed);
        if (Satisfaction == Double.MaxValue)
        {
            return "undefined";
        }
        else
        {
            // The two special cases apply only when there is exactly one condition; with two or
            // more, the plain rounded sum is shown even if one of them has Error 4 or o 4.
            if (Model.Conditions.Count == 1 && Model.Conditions[0].Error == 4)
            {
                return MeasureFor(Model.Conditions[0]).FormatBEstimate(iRandomSeed);
            }
            else if (Model.Conditions.Count == 1 && Model.Conditions[0].o == 4)
            {
                // Scales by 100 before rounding, so Precision counts the digits of the percentage.
                // Example: 0.1234 with Precision 1 gives 12.34, rounded to 12.3 and shown as
                // "12.3%". Math.Round here rounds a midpoint to the even digit.
                double round = Math.Round((Satisfaction * 100), Model.Precision);
                return round.ToString() + "%";
            } else
            { 
            return Math.Round(Satisfaction, Model.Precision).ToString();
            }
        }
    }


    /// <summary>
    /// Lookup order matters: o 4 goes straight to the first scenario's Block; otherwise scenarios
    /// are tried first, matching the dimension name case-insensitively, then layers, matching the
    /// source name case-sensitively. The first match wins.
    /// </summary>
    public ChoiceModelBase MeasureFor(Condition cCriterion)
    {
        // With o 4 and no scenarios, Groups[0] throws ArgumentOutOfRangeException.
        if (cCriterion.o == 4)
        {
            return Groups[0].Block;
        }

        // ToLower on both sides makes the scenario match case-insensitive, so a condition named
        // "Cost" finds a dimension named "cost".
        foreach (Scenario fResponse in Groups)
        {
            if (fResponse.Dimension.Name.ToLower() == cCriterion.n.ToLower())
            {
                return fResponse.ComponentFor(cCriterion);
            }
        }

        // Layer names are compared exactly, so "Cost" does not match a layer source named "cost".
        foreach (Layer fFunction in Pairings)
        {
            if (fFunction.Source.Name == cCriterion.n)
            {
                return fFunction.ComponentFor(cCriterion);
            }
        }

        // Reached when neither a scenario nor a layer matches. Evaluate, EvaluateWeighted, Format
        // and ToDataTable all let this propagate.
        throw (new ConfigurationException("Custom Function is not defined."));
    }

    /// <summary>
    /// Returns true as soon as any distinct measure reports details. LoadMeasures runs first on
    /// every call, so the answer reflects the current conditions, scenarios and layers.
    /// </summary>
    public bool HasViolations()
    {
        LoadMeasures();

        foreach (ChoiceModelBase axResponse in measures)
        {
            if (axResponse.HasDetails())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True as soon as any distinct measure has Failed set.
    /// </summary>
    public bool HasUnsetMeasures()
    {
        // Like HasViolations, it reloads the measure list first, so the Failed flags it reads are
        // those of the measures the conditions currently map to.
        LoadMeasures();

        foreach (ChoiceModelBase axResponse in measures)
        {
            if (axResponse.Failed)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Rebuilds the distinct measure list from Model.Conditions. Unlike MeasureFor, a condition
    /// that matches nothing is skipped quietly instead of throwing.
    /// </summary>
    private void LoadMeasures()
    {
        measures = new List<ChoiceModelBase>();

        foreach (Condition atAttribute in Model.Conditions)
        {
            ChoiceModelBase axResponse = null;

            // Same rule as in MeasureFor: o 4 maps to the first scenario's Block and throws when
            // there are no scenarios.
            if (atAttribute.o == 4)
            {
                axResponse = Groups[0].Block;
            }
            else
            {
                // Layers are searched before scenarios here, but a later scenario match overwrites
                // the layer's result, so a scenario still takes precedence, just as in MeasureFor.
                // Layer names match case-sensitively and scenario names case-insensitively.
                foreach (Layer fFunction in Pairings)
                {
                    if (fFunction.Source.Name == atAttribute.n)
                    {
                        axResponse = fFunction.ComponentFor(atAttribute);
                        break;
                    }
                }

                foreach (Scenario c in Groups)
                {
                    if (c.Dimension.Name.ToLower() == atAttribute.n.ToLower())
                    {
                        axResponse = c.ComponentFor(atAttribute);
                        break;
                    }
                }
            }

            // Contains uses the measure type's equality, so two conditions that resolve to the
            // same measure add it once. Null results from unmatched conditions are left out.
            if (axResponse != null && !measures.Contains(axResponse))
            {
                measures.Add(axResponse);
            }
        }
    }

    /// <summary>
    /// Joins the text each condition's g returns for this candidate with "; ", in condition order.
    /// With no conditions, it returns an empty string.
    /// </summary>
    public virtual string DescribeTerms()
    {
        string strDesign = "";

        // The flag puts a separator before every entry but the first, so three conditions give "a;
        // b; c" with no leading or trailing separator.
        bool boolFirst = true;
        foreach (Condition criterion in Model.Conditions)
        {
            if (boolFirst)
            {
                boolFirst = false;
            }
            else
            {
                strDesign += "; ";
            }

            strDesign += criterion.g(this);
        }

        return strDesign;
    }

    public void RecordViolation()
    {
        // Counts every call as a revision first, before any measure is checked.
        this.RevisionCount++;

        LoadMeasures();
        foreach (ChoiceModelBase axResponse in measures)
        {
            // Stops at the first measure with details, so a call adds at most one violation no
            // matter how many measures report details.
            if (axResponse.HasDetails())
            {
                this.ViolationCount++;
                return;
            }
        }
    }

    /// <summary>
    /// Builds the report tree as a flat list. Each element gets an order number and a parent, null
    /// for top level. The out list DM collects the subset linked to conditions: the combined value,
    /// every response or function input a condition references, each function whose inputs were
    /// referenced, and finally every attribute heading.
    /// </summary>
    public List<Ngene.PropertyElement> BuildPropertyElements(out List<Ngene.PropertyElement> DM)
    {
        List<Ngene.PropertyElement> properties = new List<Ngene.PropertyElement>();
        DM = new List<Ngene.PropertyElement>();

        List<Ngene.PropertyElement> CP = new List<Ngene.PropertyElement>();

        // One counter numbers every element in creation order. Each call passes order++ and then
        // order, so the second argument is always one more than the first. Example: at 1, the
        // first attribute gets 1 and 2 and leaves the counter at 2.
        int order = 1;

        // Counts every node, truncated ones included, so the index in each key is the node's
        // position in Nodes.
        int intDesign = 0;
        foreach (DesignMatrix o in Nodes)
        {
            // Key prefix shared by every element of this node. Example: a space named "price"
            // gives "Att price", and the heading key "Att price index 0".
            string strNumber = "Att " + o.Space.Name;

            // The label grows by parts: the name, then " (" and the label when the space is
            // weighted, then a comma. Example: unweighted "price" gives "Attribute: Name:
            // price,"; an empty name leaves just "Attribute: Name: ".
            string strATT = "Attribute: Name: ";

            if (o.Space.Name != "")
            {
                strATT += " " + o.Space.Name;

                if (o.Space.IsWeighted)
                {
                    strATT += " (" + o.Space.Label;
                }

                strATT += ",";
            }

            Ngene.PropertyElement pe1;

            // The attribute heading is top level and also goes into CP, so it can be appended to
            // DM after everything else.
            pe1 = new Ngene.PropertyElement(strATT, order++, null, order, strNumber + " index " + intDesign.ToString(), new Accessor(o.BuildDataTable));
            CP.Add(pe1);
            properties.Add(pe1);


            // The lambda element's key has no space before the index, for example "Att price0Index
            // of lambda".
            if (o.HasResponse)
            {
                properties.Add(new Ngene.PropertyElement("Index of lambda", order++, pe1, order, strNumber + intDesign.ToString() + "Index of lambda", new Accessor(o.BuildSortedTable)));
            }

            // The levels element appears only when the model is compact and not condensed at the
            // same time.
            if (Model.IsCompact && !Model.IsCondensed)
            {
                properties.Add(new Ngene.PropertyElement("Number of levels", order++, pe1, order, strNumber + " Levels", new Accessor(o.Space.ToDataTable)));
            }


            // This element has no accessor; it is only the parent of the seven metric elements
            // below and of the optional prior.
            Ngene.PropertyElement peAmount = new Ngene.PropertyElement("Amount", order++, pe1, order, strNumber + " Amount");
            properties.Add(peAmount);

            properties.Add(new Ngene.PropertyElement("To", order++, peAmount, order, strNumber + "To", new Accessor(o.GetMetric2Table)));
            properties.Add(new Ngene.PropertyElement("Step", order++, peAmount, order, strNumber + "Step", new Accessor(o.GetMetric3Table)));
            properties.Add(new Ngene.PropertyElement("Base", order++, peAmount, order, strNumber + "Base", new Accessor(o.GetMetric4Table)));
            properties.Add(new Ngene.PropertyElement("Exp", order++, peAmount, order, strNumber + "Exp", new Accessor(o.GetMetric5Table)));
            properties.Add(new Ngene.PropertyElement("Logbase", order++, peAmount, order, strNumber + "Logbase", new Accessor(o.GetMetric6Table)));
            properties.Add(new Ngene.PropertyElement("Parameter", order++, peAmount, order, strNumber + "Parameter", new Accessor(o.GetMetric7Table)));
            properties.Add(new Ngene.PropertyElement("Prefix", order++, peAmount, order, strNumber + "Prefix", new Accessor(o.GetMetric8Table)));

            // The prior table is listed only when the space has no continuous attributes.
            if (!o.Space.HasFactors)
            {
                properties.Add(new Ngene.PropertyElement("Prior", order++, peAmount, order, strNumber + "Prior", new Accessor(o.BuildPairwiseTable)));
            }

            intDesign++;
        }

        // A combined-value element exists only when there are two or more conditions. It calls
        // order++ twice, so it takes two numbers: at 12, it passes 12 and 13 and leaves the
        // counter at 14. Its key is GetLabel's empty string.
        if (Model.Conditions.Count > 1)
        {
            Ngene.PropertyElement p = new Ngene.PropertyElement("Combined Value", order++, null, order++, GetLabel(), new Accessor(ToDataTable));
            properties.Add(p);
            DM.Add(p);
        }

        foreach (Scenario ccsResponse in Groups)
        {
            string strName = "Response " + ccsResponse.Dimension.Name + " in ";

            // When there is more than one scenario, each gets a heading element and its evaluators
            // hang beneath it. With a single scenario, the evaluators are top level and their
            // labels carry an " Efficiency" suffix instead.
            bool boolSubResponses = Groups.Count > 1;

            Ngene.PropertyElement response = null;
            Ngene.PropertyElement rpescription = null;
            ChoiceModelBase root;
            FisherDesignEvaluator rows;
            FisherDesignEvaluator columns;
            FisherDesignEvaluator rowColumns;
            ChoiceDesignEvaluator rowsScalar;
            ChoiceDesignEvaluator columnsScalar;
            ChoiceDesignEvaluator rowColumnScalar;
            ChoiceModelBase extraRoot;
            FisherDesignEvaluator extraRows;
            FisherDesignEvaluator extraColumns;
            FisherDesignEvaluator extraRowColumns;
            ChoiceDesignEvaluator extraRowsScalar;
            ChoiceDesignEvaluator extraColumnsScalar;
            ChoiceDesignEvaluator extraRowColumnScalar;
            InteractionCalculator block;
            // Its key is strName, for example "Response cost in " for a dimension named cost.
            if (boolSubResponses)
            {
                string discription = "Response ";

                if (ccsResponse.Dimension.Name != "")
                {
                    discription += " " + ccsResponse.Dimension.Name + ",";
                }

                rpescription = new Ngene.PropertyElement(discription, order++, null, order, strName);
                properties.Add(rpescription);
            }

            // The root evaluator is always listed. Each of the other evaluator slots below is
            // listed only when the scenario's property is not null, in a fixed order.
            root = ccsResponse.Root;
            if (boolSubResponses)
            {
                response = new Ngene.PropertyElement("Input Response", order++, rpescription, order, root.be(), new Accessor(root.BuildSummaryTable));
            } else
            {
                response = new Ngene.PropertyElement(">> Efficiency", order++, null, order, root.be(), new Accessor(root.BuildSummaryTable));
            }
            properties.Add(response);
            // Every evaluator element goes into DM only when some condition references it by code
            // and name, using the rule in ReferencesTerm.
            if (ReferencesTerm(Model.Conditions, root))
            {
                DM.Add(response);
            }

            properties.Add(new Ngene.PropertyElement("Type of response", order++, response, order, root.GetExportName(), new Accessor(root.bg)));
            properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, response, order, root.bl(), new Accessor(root.bk)));
            properties.Add(new Ngene.PropertyElement("True Parameter", order++, response, order, root.bo(), new Accessor(root.db)));
            properties.Add(new Ngene.PropertyElement("Random Value", order++, response, order, root.bp(), new Accessor(root.dc)));

            // With Bayesian priors, the root and the extra root get three time elements, including
            // anchors. The other evaluators get only the first two.
            if (ccsResponse.Dimension.BayesianPriorCount > 0)
            {
                properties.Add(new Ngene.PropertyElement("Time (workers+anchors)", order++, response, order, root.bj(), new Accessor(root.BuildMarginalTable)));
                properties.Add(new Ngene.PropertyElement("Time (workers)", order++, response, order, root.bn(), new Accessor(root.bm)));
                properties.Add(new Ngene.PropertyElement("Time (anchors)", order++, response, order, root.bx(), new Accessor(root.bw)));
            }

            // The same block repeats for each evaluator slot: a summary element, then type,
            // estimated, true and random-value children. The scalar slots also get a detailed
            // table, and rowsScalar and extraRowsScalar a marginal table.
            rows = ccsResponse.Rows;
            if (rows != null)
            {
                Ngene.PropertyElement response1 = null;

                if (boolSubResponses)
                {
                    response1 = new Ngene.PropertyElement("LATTICE", order++, rpescription, order, rows.be(), new Accessor(rows.BuildSummaryTable));
                } else
                {
                    response1 = new Ngene.PropertyElement("LATTICE Efficiency", order++, null, order, rows.be(), new Accessor(rows.BuildSummaryTable));
                }
                properties.Add(response1);
                if (ReferencesTerm(Model.Conditions, rows))
                {
                    DM.Add(response1);
                }

                properties.Add(new Ngene.PropertyElement("Type of response", order++, response1, order, rows.GetExportName(), new Accessor(rows.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, response1, order, rows.bl(), new Accessor(rows.bk)));
                properties.Add(new Ngene.PropertyElement("True Parameter", order++, response1, order, rows.bo(), new Accessor(rows.db)));
                properties.Add(new Ngene.PropertyElement("Random Value", order++, response1, order, rows.bp(), new Accessor(rows.dc)));

                if (ccsResponse.Dimension.BayesianPriorCount > 0)
                {
                    properties.Add(new Ngene.PropertyElement("Time (workers+anchors)", order++, response1, order, rows.bj(), new Accessor(rows.BuildMarginalTable)));
                    properties.Add(new Ngene.PropertyElement("Time (workers)", order++, response1, order, rows.bn(), new Accessor(rows.bm)));
                }
            }

            columns = ccsResponse.Columns;
            if (columns != null)
            {
                Ngene.PropertyElement response1 = null;
                if (boolSubResponses)
                {
                    response1 = new Ngene.PropertyElement("E-Code", order++, rpescription, order, columns.be(), new Accessor(columns.BuildSummaryTable));
                } else
                {
                    response1 = new Ngene.PropertyElement("Effect-Code Efficiency", order++, null, order, columns.be(), new Accessor(columns.BuildSummaryTable));
                }
                properties.Add(response1);
                if (ReferencesTerm(Model.Conditions, columns))
                {
                    DM.Add(response1);
                }

                properties.Add(new Ngene.PropertyElement("Type of response", order++, response1, order, columns.GetExportName(), new Accessor(columns.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, response1, order, columns.bl(), new Accessor(columns.bk)));
                properties.Add(new Ngene.PropertyElement("True Parameter", order++, response1, order, columns.bo(), new Accessor(columns.db)));
                properties.Add(new Ngene.PropertyElement("Random Value", order++, response1, order, columns.bp(), new Accessor(columns.dc)));

                if (ccsResponse.Dimension.BayesianPriorCount > 0)
                {
                    properties.Add(new Ngene.PropertyElement("Time (workers+anchors)", order++, response1, order, columns.bj(), new Accessor(columns.BuildMarginalTable)));
                    properties.Add(new Ngene.PropertyElement("Time (workers)", order++, response1, order, columns.bn(), new Accessor(columns.bm)));
                }
            }

            rowColumns = ccsResponse.RowColumns;
            if (rowColumns != null)
            {
                Ngene.PropertyElement response1 = null;
                if (boolSubResponses)
                {
                    response1 = new Ngene.PropertyElement("ConvexHull", order++, rpescription, order, rowColumns.be(), new Accessor(rowColumns.BuildSummaryTable));
                } else
                {
                    response1 = new Ngene.PropertyElement("ConvexHull Efficiency", order++, null, order, rowColumns.be(), new Accessor(rowColumns.BuildSummaryTable));
                }
                properties.Add(response1);
                if (ReferencesTerm(Model.Conditions, rowColumns))
                {
                    DM.Add(response1);
                }

                properties.Add(new Ngene.PropertyElement("Type of response", order++, response1, order, rowColumns.GetExportName(), new Accessor(rowColumns.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, response1, order, rowColumns.bl(), new Accessor(rowColumns.bk)));
                properties.Add(new Ngene.PropertyElement("True Parameter", order++, response1, order, rowColumns.bo(), new Accessor(rowColumns.db)));
                properties.Add(new Ngene.PropertyElement("Random Value", order++, response1, order, rowColumns.bp(), new Accessor(rowColumns.dc)));

                if (ccsResponse.Dimension.BayesianPriorCount > 0)
                {
                    properties.Add(new Ngene.PropertyElement("Time (workers+anchors)", order++, response1, order, rowColumns.bj(), new Accessor(rowColumns.BuildMarginalTable)));
                    properties.Add(new Ngene.PropertyElement("Time (workers)", order++, response1, order, rowColumns.bn(), new Accessor(rowColumns.bm)));
                }
            }

            rowsScalar = ccsResponse.RowsScalar;
            if (rowsScalar != null)
            {
                Ngene.PropertyElement response1 = null;
                if (boolSubResponses)
                {
                    response1 = new Ngene.PropertyElement("NLStep", order++, rpescription, order, rowsScalar.be(), new Accessor(rowsScalar.BuildSummaryTable));
                } else
                {
                    response1 = new Ngene.PropertyElement("NLStep Efficiency", order++, null, order, rowsScalar.be(), new Accessor(rowsScalar.BuildSummaryTable));
                }
                properties.Add(response1);
                if (ReferencesTerm(Model.Conditions, rowsScalar))
                {
                    DM.Add(response1);
                }

                properties.Add(new Ngene.PropertyElement("Type of response", order++, response1, order, ((ChoiceModelBase)rowsScalar).GetExportName(), new Accessor(rowsScalar.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, response1, order, rowsScalar.bl(), new Accessor(rowsScalar.bk)));
                properties.Add(new Ngene.PropertyElement("True Parameter", order++, response1, order, rowsScalar.bo(), new Accessor(rowsScalar.db)));
                // This marginal table is listed whether or not the dimension has Bayesian priors,
                // while the time entries below depend on them.
                properties.Add(new Ngene.PropertyElement("Marginal Table", order++, response1, order, rowsScalar.GetExportName(), new Accessor(rowsScalar.BuildMarginalTable)));
                properties.Add(new Ngene.PropertyElement("Random Value", order++, response1, order, rowsScalar.bp(), new Accessor(rowsScalar.dc)));

                if (ccsResponse.Dimension.BayesianPriorCount > 0)
                {
                    properties.Add(new Ngene.PropertyElement("Time (workers+anchors)", order++, response1, order, rowsScalar.bj(), new Accessor(((ChoiceModelBase)rowsScalar).BuildMarginalTable)));
                    properties.Add(new Ngene.PropertyElement("Time (workers)", order++, response1, order, rowsScalar.bn(), new Accessor(rowsScalar.bm)));
                }

                properties.Add(new Ngene.PropertyElement("Detailed Table", order++, response1, order, rowsScalar.GetSummaryName(), new Accessor(rowsScalar.BuildDetailedTable)));
            }

            columnsScalar = ccsResponse.ColumnsScalar;
            if (columnsScalar != null)
            {
                Ngene.PropertyElement response1 = null;
                if (boolSubResponses)
                {
                    response1 = new Ngene.PropertyElement("NL vs Hadamard", order++, rpescription, order, columnsScalar.be(), new Accessor(columnsScalar.BuildSummaryTable));
                } else
                {
                    response1 = new Ngene.PropertyElement("NL vs Hadamard Efficiency", order++, null, order, columnsScalar.be(), new Accessor(columnsScalar.BuildSummaryTable));
                }
                properties.Add(response1);
                if (ReferencesTerm(Model.Conditions, columnsScalar))
                {
                    DM.Add(response1);
                }

                properties.Add(new Ngene.PropertyElement("Type of response", order++, response1, order, ((ChoiceModelBase)columnsScalar).GetExportName(), new Accessor(columnsScalar.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, response1, order, columnsScalar.bl(), new Accessor(columnsScalar.bk)));
                properties.Add(new Ngene.PropertyElement("True Parameter", order++, response1, order, columnsScalar.bo(), new Accessor(columnsScalar.db)));
                properties.Add(new Ngene.PropertyElement("Random Value", order++, response1, order, columnsScalar.bp(), new Accessor(columnsScalar.dc)));

                if (ccsResponse.Dimension.BayesianPriorCount > 0)
                {
                    properties.Add(new Ngene.PropertyElement("Time (workers+anchors)", order++, response1, order, columnsScalar.bj(), new Accessor(((ChoiceModelBase)columnsScalar).BuildMarginalTable)));
                    properties.Add(new Ngene.PropertyElement("Time (workers)", order++, response1, order, columnsScalar.bn(), new Accessor(columnsScalar.bm)));
                }

                properties.Add(new Ngene.PropertyElement("Detailed Table", order++, response1, order, columnsScalar.GetSummaryName(), new Accessor(columnsScalar.BuildDetailedTable)));
            }

            rowColumnScalar = ccsResponse.RowColumnScalar;
            if (rowColumnScalar != null)
            {
                Ngene.PropertyElement response1 = null;
                if (boolSubResponses)
                {
                    response1 = new Ngene.PropertyElement("LeastSquare", order++, rpescription, order, rowColumnScalar.be(), new Accessor(rowColumnScalar.BuildSummaryTable));
                } else
                {
                    response1 = new Ngene.PropertyElement("LeastSquare Efficiency", order++, null, order, rowColumnScalar.be(), new Accessor(rowColumnScalar.BuildSummaryTable));
                }
                properties.Add(response1);
                if (ReferencesTerm(Model.Conditions, rowColumnScalar))
                {
                    DM.Add(response1);
                }

                properties.Add(new Ngene.PropertyElement("Type of response", order++, response1, order, ((ChoiceModelBase)rowColumnScalar).GetExportName(), new Accessor(rowColumnScalar.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, response1, order, rowColumnScalar.bl(), new Accessor(rowColumnScalar.bk)));
                properties.Add(new Ngene.PropertyElement("True Parameter", order++, response1, order, rowColumnScalar.bo(), new Accessor(rowColumnScalar.db)));
                properties.Add(new Ngene.PropertyElement("Random Value", order++, response1, order, rowColumnScalar.bp(), new Accessor(rowColumnScalar.dc)));

                if (ccsResponse.Dimension.BayesianPriorCount > 0)
                {
                    properties.Add(new Ngene.PropertyElement("Time (workers+anchors)", order++, response1, order, rowColumnScalar.bj(), new Accessor(((ChoiceModelBase)rowColumnScalar).BuildMarginalTable)));
                    properties.Add(new Ngene.PropertyElement("Time (workers)", order++, response1, order, rowColumnScalar.bn(), new Accessor(rowColumnScalar.bm)));
                }

                properties.Add(new Ngene.PropertyElement("Detailed Table", order++, response1, order, rowColumnScalar.GetSummaryName(), new Accessor(rowColumnScalar.BuildDetailedTable)));
            }

            // The extra root mirrors the root's layout, including the third time element for
            // anchors.
            extraRoot = ccsResponse.ExtraRoot;
            if (extraRoot != null)
            {
                Ngene.PropertyElement response1 = null;
                if (boolSubResponses)
                {
                    response1 = new Ngene.PropertyElement("EDeFFiCo", order++, rpescription, order, extraRoot.be(), new Accessor(extraRoot.BuildSummaryTable));
                } else
                {
                    response1 = new Ngene.PropertyElement("EDeFFiCo Efficiency", order++, null, order, extraRoot.be(), new Accessor(extraRoot.BuildSummaryTable));
                }
                properties.Add(response1);
                if (ReferencesTerm(Model.Conditions, extraRoot))
                {
                    DM.Add(response1);
                }

                properties.Add(new Ngene.PropertyElement("Type of response", order++, response1, order, extraRoot.GetExportName(), new Accessor(extraRoot.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, response1, order, extraRoot.bl(), new Accessor(extraRoot.bk)));
                properties.Add(new Ngene.PropertyElement("True Parameter", order++, response1, order, extraRoot.bo(), new Accessor(extraRoot.db)));
                properties.Add(new Ngene.PropertyElement("Random Value", order++, response1, order, extraRoot.bp(), new Accessor(extraRoot.dc)));

                if (ccsResponse.Dimension.BayesianPriorCount > 0)
                {
                    properties.Add(new Ngene.PropertyElement("Time (workers+anchors)", order++, response1, order, extraRoot.bj(), new Accessor(extraRoot.BuildMarginalTable)));
                    properties.Add(new Ngene.PropertyElement("Time (workers)", order++, response1, order, extraRoot.bn(), new Accessor(extraRoot.bm)));
                    properties.Add(new Ngene.PropertyElement("Time (anchors)", order++, response1, order, extraRoot.bx(), new Accessor(extraRoot.bw)));
                }
            }

            extraRows = ccsResponse.ExtraRows;
            if (extraRows != null)
            {
                Ngene.PropertyElement response1 = null;
                if (boolSubResponses)
                {
                    response1 = new Ngene.PropertyElement("D-bar-Error", order++, rpescription, order, extraRows.be(), new Accessor(extraRows.BuildSummaryTable));
                } else
                {
                    response1 = new Ngene.PropertyElement("D-bar-Error Efficiency", order++, null, order, extraRows.be(), new Accessor(extraRows.BuildSummaryTable));
                }
                properties.Add(response1);
                if (ReferencesTerm(Model.Conditions, extraRows))
                {
                    DM.Add(response1);
                }

                properties.Add(new Ngene.PropertyElement("Type of response", order++, response1, order, extraRows.GetExportName(), new Accessor(extraRows.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, response1, order, extraRows.bl(), new Accessor(extraRows.bk)));
                properties.Add(new Ngene.PropertyElement("True Parameter", order++, response1, order, extraRows.bo(), new Accessor(extraRows.db)));
                properties.Add(new Ngene.PropertyElement("Random Value", order++, response1, order, extraRows.bp(), new Accessor(extraRows.dc)));

                if (ccsResponse.Dimension.BayesianPriorCount > 0)
                {
                    properties.Add(new Ngene.PropertyElement("Time (workers+anchors)", order++, response1, order, extraRows.bj(), new Accessor(extraRows.BuildMarginalTable)));
                    properties.Add(new Ngene.PropertyElement("Time (workers)", order++, response1, order, extraRows.bn(), new Accessor(extraRows.bm)));
                }
            }

            extraColumns = ccsResponse.ExtraColumns;
            if (extraColumns != null)
            {
                Ngene.PropertyElement response1 = null;
                if (boolSubResponses)
                {
                    response1 = new Ngene.PropertyElement("B0BestError", order++, rpescription, order, extraColumns.be(), new Accessor(extraColumns.BuildSummaryTable));
                } else
                {
                    response1 = new Ngene.PropertyElement("B0BestError Efficiency", order++, null, order, extraColumns.be(), new Accessor(extraColumns.BuildSummaryTable));
                }
                properties.Add(response1);
                if (ReferencesTerm(Model.Conditions, extraColumns))
                {
                    DM.Add(response1);
                }

                properties.Add(new Ngene.PropertyElement("Type of response", order++, response1, order, extraColumns.GetExportName(), new Accessor(extraColumns.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, response1, order, extraColumns.bl(), new Accessor(extraColumns.bk)));
                properties.Add(new Ngene.PropertyElement("True Parameter", order++, response1, order, extraColumns.bo(), new Accessor(extraColumns.db)));
                properties.Add(new Ngene.PropertyElement("Random Value", order++, response1, order, extraColumns.bp(), new Accessor(extraColumns.dc)));

                if (ccsResponse.Dimension.BayesianPriorCount > 0)
                {
                    properties.Add(new Ngene.PropertyElement("Time (workers+anchors)", order++, response1, order, extraColumns.bj(), new Accessor(extraColumns.BuildMarginalTable)));
                    properties.Add(new Ngene.PropertyElement("Time (workers)", order++, response1, order, extraColumns.bn(), new Accessor(extraColumns.bm)));
                }
            }

            extraRowColumns = ccsResponse.ExtraRowColumns;
            if (extraRowColumns != null)
            {
                Ngene.PropertyElement response1 = null;
                if (boolSubResponses)
                {
                    response1 = new Ngene.PropertyElement("B0Error", order++, rpescription, order, extraRowColumns.be(), new Accessor(extraRowColumns.BuildSummaryTable));
                } else
                {
                    response1 = new Ngene.PropertyElement("B0Error Efficiency", order++, null, order, extraRowColumns.be(), new Accessor(extraRowColumns.BuildSummaryTable));
                }
                properties.Add(response1);
                if (ReferencesTerm(Model.Conditions, extraRowColumns))
                {
                    DM.Add(response1);
                }

                properties.Add(new Ngene.PropertyElement("Type of response", order++, response1, order, extraRowColumns.GetExportName(), new Accessor(extraRowColumns.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, response1, order, extraRowColumns.bl(), new Accessor(extraRowColumns.bk)));
                properties.Add(new Ngene.PropertyElement("True Parameter", order++, response1, order, extraRowColumns.bo(), new Accessor(extraRowColumns.db)));
                properties.Add(new Ngene.PropertyElement("Random Value", order++, response1, order, extraRowColumns.bp(), new Accessor(extraRowColumns.dc)));

                if (ccsResponse.Dimension.BayesianPriorCount > 0)
                {
                    properties.Add(new Ngene.PropertyElement("Time (workers+anchors)", order++, response1, order, extraRowColumns.bj(), new Accessor(extraRowColumns.BuildMarginalTable)));
                    properties.Add(new Ngene.PropertyElement("Time (workers)", order++, response1, order, extraRowColumns.bn(), new Accessor(extraRowColumns.bm)));
                }
            }

            extraRowsScalar = ccsResponse.ExtraRowsScalar;
            if (extraRowsScalar != null)
            {
                Ngene.PropertyElement response1 = null;
                if (boolSubResponses)
                {
                    response1 = new Ngene.PropertyElement("Intersection Space", order++, rpescription, order, extraRowsScalar.be(), new Accessor(extraRowsScalar.BuildSummaryTable));
                } else
                {
                    response1 = new Ngene.PropertyElement("Intersection space Efficiency", order++, null, order, extraRowsScalar.be(), new Accessor(extraRowsScalar.BuildSummaryTable));
                }
                properties.Add(response1);
                if (ReferencesTerm(Model.Conditions, extraRowsScalar))
                {
                    DM.Add(response1);
                }

                properties.Add(new Ngene.PropertyElement("Type of response", order++, response1, order, ((ChoiceModelBase)extraRowsScalar).GetExportName(), new Accessor(extraRowsScalar.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, response1, order, extraRowsScalar.bl(), new Accessor(extraRowsScalar.bk)));
                properties.Add(new Ngene.PropertyElement("True Parameter", order++, response1, order, extraRowsScalar.bo(), new Accessor(extraRowsScalar.db)));
                properties.Add(new Ngene.PropertyElement("Marginal Table", order++, response1, order, extraRowsScalar.GetExportName(), new Accessor(extraRowsScalar.BuildMarginalTable)));
                properties.Add(new Ngene.PropertyElement("Random Value", order++, response1, order, extraRowsScalar.bp(), new Accessor(extraRowsScalar.dc)));

                if (ccsResponse.Dimension.BayesianPriorCount > 0)
                {
                    properties.Add(new Ngene.PropertyElement("Time (workers+anchors)", order++, response1, order, extraRowsScalar.bj(), new Accessor(((ChoiceModelBase)extraRowsScalar).BuildMarginalTable)));
                    properties.Add(new Ngene.PropertyElement("Time (workers)", order++, response1, order, extraRowsScalar.bn(), new Accessor(extraRowsScalar.bm)));
                }

                properties.Add(new Ngene.PropertyElement("Detailed Table", order++, response1, order, extraRowsScalar.GetSummaryName(), new Accessor(extraRowsScalar.BuildDetailedTable)));
            }

            extraColumnsScalar = ccsResponse.ExtraColumnsScalar;
            if (extraColumnsScalar != null)
            {
                Ngene.PropertyElement response1 = null;
                if (boolSubResponses)
                {
                    response1 = new Ngene.PropertyElement("NMinusOne", order++, rpescription, order, extraColumnsScalar.be(), new Accessor(extraColumnsScalar.BuildSummaryTable));
                } else
                {
                    response1 = new Ngene.PropertyElement("NMinusOne Efficiency", order++, null, order, extraColumnsScalar.be(), new Accessor(extraColumnsScalar.BuildSummaryTable));
                }
                properties.Add(response1);
                if (ReferencesTerm(Model.Conditions, extraColumnsScalar))
                {
                    DM.Add(response1);
                }

                properties.Add(new Ngene.PropertyElement("Type of response", order++, response1, order, ((ChoiceModelBase)extraColumnsScalar).GetExportName(), new Accessor(extraColumnsScalar.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, response1, order, extraColumnsScalar.bl(), new Accessor(extraColumnsScalar.bk)));
                properties.Add(new Ngene.PropertyElement("True Parameter", order++, response1, order, extraColumnsScalar.bo(), new Accessor(extraColumnsScalar.db)));
                properties.Add(new Ngene.PropertyElement("Random Value", order++, response1, order, extraColumnsScalar.bp(), new Accessor(extraColumnsScalar.dc)));

                if (ccsResponse.Dimension.BayesianPriorCount > 0)
                {
                    properties.Add(new Ngene.PropertyElement("Time (workers+anchors)", order++, response1, order, extraColumnsScalar.bj(), new Accessor(((ChoiceModelBase)extraColumnsScalar).BuildMarginalTable)));
                    properties.Add(new Ngene.PropertyElement("Time (workers)", order++, response1, order, extraColumnsScalar.bn(), new Accessor(extraColumnsScalar.bm)));
                }

                properties.Add(new Ngene.PropertyElement("Detailed Table", order++, response1, order, extraColumnsScalar.GetSummaryName(), new Accessor(extraColumnsScalar.BuildDetailedTable)));
            }

            extraRowColumnScalar = ccsResponse.ExtraRowColumnScalar;
            if (extraRowColumnScalar != null)
            {
                Ngene.PropertyElement response1 = null;
                if (boolSubResponses)
                {
                    response1 = new Ngene.PropertyElement("LargestSide", order++, rpescription, order, extraRowColumnScalar.be(), new Accessor(extraRowColumnScalar.BuildSummaryTable));
                } else
                {
                    response1 = new Ngene.PropertyElement("LargestSide Efficiency", order++, null, order, extraRowColumnScalar.be(), new Accessor(extraRowColumnScalar.BuildSummaryTable));
                }
                properties.Add(response1);
                if (ReferencesTerm(Model.Conditions, extraRowColumnScalar))
                {
                    DM.Add(response1);
                }

                properties.Add(new Ngene.PropertyElement("Type of response", order++, response1, order, ((ChoiceModelBase)extraRowColumnScalar).GetExportName(), new Accessor(extraRowColumnScalar.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, response1, order, extraRowColumnScalar.bl(), new Accessor(extraRowColumnScalar.bk)));
                properties.Add(new Ngene.PropertyElement("True Parameter", order++, response1, order, extraRowColumnScalar.bo(), new Accessor(extraRowColumnScalar.db)));
                properties.Add(new Ngene.PropertyElement("Random Value", order++, response1, order, extraRowColumnScalar.bp(), new Accessor(extraRowColumnScalar.dc)));

                if (ccsResponse.Dimension.BayesianPriorCount > 0)
                {
                    properties.Add(new Ngene.PropertyElement("Time (workers+anchors)", order++, response1, order, extraRowColumnScalar.bj(), new Accessor(((ChoiceModelBase)extraRowColumnScalar).BuildMarginalTable)));
                    properties.Add(new Ngene.PropertyElement("Time (workers)", order++, response1, order, extraRowColumnScalar.bn(), new Accessor(extraRowColumnScalar.bm)));
                }

                properties.Add(new Ngene.PropertyElement("Detailed Table", order++, response1, order, extraRowColumnScalar.GetSummaryName(), new Accessor(extraRowColumnScalar.BuildDetailedTable)));
            }

            // The block element is always parented to rpescription. That heading is null when
            // there is only one scenario, so in that case the block is top level, and its label
            // has no single-scenario variant.
            block = ccsResponse.Block;
            if (block != null)
            {
                Ngene.PropertyElement response1 = new Ngene.PropertyElement("Relative Frequency Efficiency", order++, rpescription, order, block.be(), new Accessor(block.BuildSummaryTable));
                properties.Add(response1);
                if (ReferencesTerm(Model.Conditions, block))
                {
                    DM.Add(response1);
                }

                properties.Add(new Ngene.PropertyElement("Cell Table", order++, response1, order, block.GetCellTableName(), new Accessor(block.BuildCellTable)));
                properties.Add(new Ngene.PropertyElement("Contrast Table", order++, response1, order, block.GetContrastTableName(), new Accessor(block.BuildContrastTable)));
                properties.Add(new Ngene.PropertyElement("Information Table", order++, response1, order, block.GetInformationTableName(), new Accessor(block.BuildInformationTable)));
            }
        }

        // Each layer becomes a top-level "Custom Function" heading keyed "Function <name> in ".
        // Its name element, input response, evaluators and item reports hang beneath it, each with
        // only type and estimated-parameter children.
        foreach (Layer cdFunction in this.Pairings)
        {
            string name = "Function " + cdFunction.Source.Name + " in ";
            string name2 = "Custom Function";

            if (cdFunction.Source.Name != "")
            {
                name2 += " " + cdFunction.Source.Name + ",";
            }

            Ngene.PropertyElement Function = new Ngene.PropertyElement(name2, order++, null, order, name);
            properties.Add(Function);

            Ngene.PropertyElement f1 = new Ngene.PropertyElement("Function name", order++, Function, order, cdFunction.GetDisplayName(), new Accessor(cdFunction.ToDataTable));
            properties.Add(f1);

            // Set when any input of this function is referenced by a condition. It decides whether
            // the function name element f1 joins DM.
            bool Input = false;
            ChoiceModelBase M = cdFunction.Root;
            // The input response is parented to the function heading, not to f1. Its DM entry
            // comes before f1's, because f1 is only appended after all inputs are checked.
            Ngene.PropertyElement mainResponseName = new Ngene.PropertyElement("Input Response", order++, Function, order, M.be(), new Accessor(M.BuildSummaryTable));

            properties.Add(mainResponseName);
            if (ReferencesTerm(Model.Conditions, M))
            {
                DM.Add(mainResponseName);
                Input = true;
            }

            properties.Add(new Ngene.PropertyElement("Type of response", order++, mainResponseName, order, M.GetExportName(), new Accessor(M.bg)));
            properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, mainResponseName, order, M.bl(), new Accessor(M.bk)));

            FisherDesignEvaluator rows = cdFunction.Rows;
            FisherDesignEvaluator columns;
            FisherDesignEvaluator rowColumns;
            ChoiceDesignEvaluator rowsScalar;
            ChoiceDesignEvaluator columnsScalar;
            ChoiceDesignEvaluator rowColumnScalar;
            if (rows != null)
            {
                Ngene.PropertyElement R0 = new Ngene.PropertyElement("LATTICE", order++, Function, order, rows.be(), new Accessor(rows.BuildSummaryTable));
                properties.Add(R0);
                if (ReferencesTerm(Model.Conditions, rows))
                {
                    DM.Add(R0);
                    Input = true;
                }
                properties.Add(new Ngene.PropertyElement("Type of response", order++, R0, order, rows.GetExportName(), new Accessor(rows.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, R0, order, rows.bl(), new Accessor(rows.bk)));
            }

            columns = cdFunction.Columns;
            if (columns != null)
            {
                Ngene.PropertyElement R1 = new Ngene.PropertyElement("E-Code", order++, Function, order, columns.be(), new Accessor(columns.BuildSummaryTable));
                properties.Add(R1);
                if (ReferencesTerm(Model.Conditions, columns))
                {
                    DM.Add(R1);
                    Input = true;
                }
                properties.Add(new Ngene.PropertyElement("Type of response", order++, R1, order, columns.GetExportName(), new Accessor(columns.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, R1, order, columns.bl(), new Accessor(columns.bk)));
            }

            rowColumns = cdFunction.RowColumns;
            if (rowColumns != null)
            {
                Ngene.PropertyElement R2 = new Ngene.PropertyElement("ConvexHull", order++, Function, order, rowColumns.be(), new Accessor(rowColumns.BuildSummaryTable));
                properties.Add(R2);
                if (ReferencesTerm(Model.Conditions, rowColumns))
                {
                    DM.Add(R2);
                    Input = true;
                }
                properties.Add(new Ngene.PropertyElement("Type of response", order++, R2, order, rowColumns.GetExportName(), new Accessor(rowColumns.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, R2, order, rowColumns.bl(), new Accessor(rowColumns.bk)));
            }

            rowsScalar = cdFunction.RowsScalar;
            if (rowsScalar != null)
            {
                Ngene.PropertyElement R3 = new Ngene.PropertyElement("NLStep", order++, Function, order, rowsScalar.be(), new Accessor(rowsScalar.BuildSummaryTable));
                properties.Add(R3);
                if (ReferencesTerm(Model.Conditions, rowsScalar))
                {
                    DM.Add(R3);
                    Input = true;
                }
                properties.Add(new Ngene.PropertyElement("Type of response", order++, R3, order, ((ChoiceModelBase)rowsScalar).GetExportName(), new Accessor(rowsScalar.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, R3, order, rowsScalar.bl(), new Accessor(rowsScalar.bk)));
            }

            columnsScalar = cdFunction.ColumnsScalar;
            if (columnsScalar != null)
            {
                Ngene.PropertyElement R4 = new Ngene.PropertyElement("NL vs Hadamard", order++, Function, order, columnsScalar.be(), new Accessor(columnsScalar.BuildSummaryTable));
                properties.Add(R4);
                if (ReferencesTerm(Model.Conditions, columnsScalar))
                {
                    DM.Add(R4);
                    Input = true;
                }
                properties.Add(new Ngene.PropertyElement("Type of response", order++, R4, order, ((ChoiceModelBase)columnsScalar).GetExportName(), new Accessor(columnsScalar.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, R4, order, columnsScalar.bl(), new Accessor(columnsScalar.bk)));
            }

            rowColumnScalar = cdFunction.RowColumnScalar;
            if (rowColumnScalar != null)
            {
                Ngene.PropertyElement R5 = new Ngene.PropertyElement("LeastSquare", order++, Function, order, rowColumnScalar.be(), new Accessor(rowColumnScalar.BuildSummaryTable));
                properties.Add(R5);
                if (ReferencesTerm(Model.Conditions, rowColumnScalar))
                {
                    DM.Add(R5);
                    Input = true;
                }
                properties.Add(new Ngene.PropertyElement("Type of response", order++, R5, order, ((ChoiceModelBase)rowColumnScalar).GetExportName(), new Accessor(rowColumnScalar.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, R5, order, rowColumnScalar.bl(), new Accessor(rowColumnScalar.bk)));
            }

            // One element per row item, labelled with its bk_ label, for example "Index of worker
            // A,". Each is tested against the conditions like any other input.
            foreach (SummaryReport az in cdFunction.RowItems)
            {
                Ngene.PropertyElement peIndex = new Ngene.PropertyElement("Index of worker " + az.bk_.Label + ",", order++, Function, order, az.be(), new Accessor(az.BuildSummaryTable));
                properties.Add(peIndex);

                if (ReferencesTerm(Model.Conditions, az))
                {
                    DM.Add(peIndex);
                    Input = true;
                }

                properties.Add(new Ngene.PropertyElement("Type of response", order++, peIndex, order, az.GetExportName(), new Accessor(az.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, peIndex, order, az.bl(), new Accessor(az.bk)));
            }

            // Column items follow the row items, labelled "Attribute: <label>,", and go through
            // the same reference test.
            foreach (DetailReport ay in cdFunction.ColumnItems)
            {
                Ngene.PropertyElement peIndex = new Ngene.PropertyElement("Attribute: " + ay.bk_.Label + ",", order++, Function, order, ay.be(), new Accessor(ay.BuildSummaryTable));
                properties.Add(peIndex);

                if (ReferencesTerm(Model.Conditions, ay))
                {
                    DM.Add(peIndex);
                    Input = true;
                }

                properties.Add(new Ngene.PropertyElement("Type of response", order++, peIndex, order, ay.GetExportName(), new Accessor(ay.bg)));
                properties.Add(new Ngene.PropertyElement("Estimated Parameter", order++, peIndex, order, ay.bl(), new Accessor(ay.bk)));
            }

            // The function heading itself is never added to DM; only the name element is, and only
            // when an input was referenced.
            if (Input) DM.Add(f1);

        }

        // Attribute headings go into DM last and without condition, so in DM they always follow
        // the response and function elements.
        foreach (Ngene.PropertyElement element in CP)
        {
            DM.Add(element);
        }

        return properties;
    }

    /// <summary>
    /// A measure counts as referenced when its Code equals the condition's o, and either its ba_
    /// equals the condition name or it is bound (IsAggregate) to a layer whose source name equals it. Both
    /// name checks are case-sensitive.
    /// </summary>
    protected bool ReferencesTerm(List<Condition> criteria, ChoiceModelBase response)
    {
        foreach (Condition atAttribute in criteria)
        {
            bool boolCheckInputResponse = false;
            // The && stops OwnerLayer from being read unless the measure is an aggregate. Example:
            // a condition with n "cost" and o 3 matches a measure with Code 3 that is aggregated
            // in layer "cost", even when its ba_ differs.
            if (response.IsAggregate && response.OwnerLayer.Source.Name == atAttribute.n)
            {
                boolCheckInputResponse = true;
            }

            // Both paths still require an exact code match, so a name match alone never counts.
            if (response.Code == atAttribute.o)
            {
                if (boolCheckInputResponse || response.ba_ == atAttribute.n)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Random.Next excludes its upper bound, so every visible node can be picked and the index
    /// stays in range. With no visible nodes, Next(0, 0) returns 0 and the indexer throws.
    /// </summary>
    public DesignMatrix PickVisibleNode(Random random)
    {
        return VisibleNodes[random.Next(0, VisibleNodes.Count)];
    }

    public void WriteTo(System.Text.StringBuilder SB)
    {
        int fi = 0;
        // The header is taken from the first node only, so Nodes must not be empty; each node then
        // appends its rows with its position, truncated nodes included.
        Nodes[0].AppendHeader(SB);
        foreach (DesignMatrix aq in Nodes)
        {
            aq.AppendRows(SB, fi);
            fi++;
        }
    }

    /// <summary>
    /// Returns the first visible node whose space name matches exactly, case-sensitively, or null
    /// when none does. Truncated nodes are never found here.
    /// </summary>
    internal DesignMatrix FindNodeByName(string att)
    {
        foreach (DesignMatrix o in VisibleNodes)
        {
            if (o.Space.Name == att)
            {
                return o;
            }
        }
        return null;
    }

    internal void Register()
    {
        // Applies the limit range once per candidate. When LimitRange is null, the flag stays
        // false, so a later call made after a range is set will still apply it.
        if (!this.IsRegistered && model.LimitRange != null)
        {
            model.LimitRange.ApplyValues(this, true);
            // The flag is set after the call, so if ApplyValues throws, the candidate stays unregistered and
            // a later call retries.
            this.IsRegistered = true;
        }
    }

    /// <summary>
    /// One row per condition with its fields, its weight, its raw value rounded and its weighted
    /// value rounded, then a totals row. Example: values 0.5 at weight 2 and 1.0 at weight 1 give
    /// rows 0.5/1 and 1/1 and totals 1.5 and 2.
    /// </summary>
    public DataTable ToDataTable()
    {
        // A null CancelCheck is passed to every measure, because this method is called as a table
        // accessor with no arguments.
        CancelCheck iRandomSeed = null;

        DataTable dt = new DataTable("Utility");

        dt.Columns.Add(new DataColumn("Att", Type.GetType("System.String")));
        dt.Columns.Add(new DataColumn("Value", Type.GetType("System.String")));
        dt.Columns.Add(new DataColumn("Min", Type.GetType("System.String")));
        dt.Columns.Add(new DataColumn("Max", Type.GetType("System.String")));
        dt.Columns.Add(new DataColumn("Weight", Type.GetType("System.String")));
        dt.Columns.Add(new DataColumn("Utility", Type.GetType("System.String")));
        dt.Columns.Add(new DataColumn("Total", Type.GetType("System.String")));

        double S = 0;
        double SU = 0;
        object[] totals;

        // S sums raw values and SU sums weighted values, so the totals row shows both the
        // unweighted sum and what EvaluateWeighted would return.
        foreach (Condition o in Model.Conditions)
        {
            double SV = MeasureFor(o).i(o, iRandomSeed);
            S += SV;
            double SVW = SV * o.Weight;
            SU += SVW;

            object[] row = new object[7];
            row[0] = o.n;
            row[1] = o.v;
            row[2] = o.w;
            row[3] = o.x;
            row[4] = o.Weight.ToString();
            row[5] = Math.Round(SV, Model.Precision).ToString();
            row[6] = Math.Round(SVW, Model.Precision).ToString();
            dt.Rows.Add(row);
        }

        // Only the last two cells are filled; the name, value, range and weight cells of the
        // totals row are left null.
        totals = new object[7];
        totals[5] = Math.Round(S, Model.Precision).ToString();
        totals[6] = Math.Round(SU, Model.Precision).ToString();
        dt.Rows.Add(totals);

        return dt;
    }

    public string GetLabel()
    {
        // Always returns an empty string; BuildPropertyElements uses it as the key of the
        // combined-value element.
        return "";
    }

    public string DescribeGroups()
    {
        // The flag turns true once the first non-empty label is stored, and after that labels are
        // appended with a separator. Example: labels "A", "" and "B" give "A; B".
        bool boolFirst = false;
        string strDesign = "";

        foreach (Scenario ccsResponse in Groups)
        {
            string strResponse = ccsResponse.GetLabel();

            // Scenarios with an empty label are skipped, so they add neither text nor a separator;
            // with no labelled scenarios, the result is empty.
            if(strResponse != "")
            {
                if (!boolFirst)
                {
                    strDesign = strResponse;
                    boolFirst = true;
                }
                else
                {
                    strDesign += "; " + strResponse;
                }
            }
        }

        return strDesign;
    }


    #endregion
}
