/*
 * Three design searches built on DesignNode. Each works on the design held in dme and stops when
 * ShouldStop reports true. SearchAlgorithm evolves a population of cloned candidates. It fills the
 * population from first- or second-pass searches, picks parents by a roulette wheel weighted on
 * score, and crosses them by columns or rows. It then mutates them by swaps or new values, and any
 * score lower than dmh becomes the new best. CoordinateSearch nudges each factor value of each row
 * down and up by a fixed step, and keeps sweeping while a nudge helps. LocalSearch2 swaps design
 * rows with rows from a candidate pool and restarts through PrepareRun when a sweep brings no
 * gain. Each class takes its options as string pairs in ApplyOptions, which removes the keys it
 * consumes.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Algorithme génétique de recherche de plan
/// </summary>
class SearchAlgorithm : DesignNode {
    /// <summary>
    /// Détermine si la population est renouvelée individu par individu
    /// (sinon elle est remplacée à chaque génération, avec élitisme)
    /// </summary>
    private bool steadyState = true;
    /// <summary>
    /// Détermine si l'on applique le croisement par colonnes et la mutation par échange
    /// (sinon croisement par lignes et mutation par valeur)
    /// </summary>
    private bool swapOperators = true;
    /// <summary>
    /// Nombre d'individus de la population
    /// </summary>
    private int populationSize = 100;
    /// <summary>
    /// Probabilité de mutation pour chaque attribut [0;1]
    /// </summary>
    private double mutationRate = 0.1;
    /// <summary>
    /// Probabilité de réalisation d'un crossover [0;1]
    /// </summary>
    private double crossoverRate = 0.7;
    /// <summary>
    /// Vecteur de taille <see cref="populationSize"/> contenant les individus de la population
    /// </summary>
    private List<Candidate> population = new List<Candidate>();
    /// <summary>
    /// Générateur aléatoire de nombres pour cet algorithme
    /// </summary>
    private Random random = new Random();

    /// <summary>
    /// The parameterless constructor leaves every setting at its field default: steady-state
    /// replacement, swap operators, 100 individuals, a mutation rate of 0.1 and a crossover rate of
    /// 0.7.
    /// </summary>
    public SearchAlgorithm() {
    }

    /// <summary>
    /// Passes the report options to the base node; the genetic settings keep their field defaults
    /// until ApplyOptions changes them.
    /// </summary>
    public SearchAlgorithm(ReportOptions options)
        : base(options) {

    }

    public override string Description => StringTable.a(32310);

    /// <summary>
    /// Initalisation de l'algorithme
    /// </summary>
    protected override void Initialize() {
    }

    /// <summary>
    /// Lance le générateur de design génétique jusqu'à son arrêt.
    /// </summary>
    protected override void Execute() {
        // The generation counter is shared by all four variants and feeds only the progress log.
        int generation = 0;
        // The two flags pick one of four variants: steady-state or generational replacement, each
        // with either column crossover plus swap mutation or row crossover plus value mutation.
        // Every variant loops until ShouldStop reports true and then returns, so control never
        // falls from one variant into the next.
        if (steadyState) {
            if (swapOperators) {
                while (true) {
                    // Sorted keys of designs already in the population; a design whose key is
                    // listed is not added again, so the population holds no two designs with the
                    // same key.
                    List<string> seen = new List<string>();

                    // The stop check comes before filling, so a stop requested at this point
                    // returns without touching the population.
                    if (this.ShouldStop())
                        return;
                    // Only this matrix is searched, but each accepted individual is a clone of the
                    // whole dme with its score copied in.
                    foreach (DesignMatrix matrix in dme.VisibleNodes) {
                        //Construction de la population
                        while (population.Count < populationSize) {
                            if (this.ShouldStop())
                                return;
                            // The matrix state left by the first-pass search is what GetSortedKey
                            // describes, so the key identifies the design just found for the
                            // duplicate check.
                            matrix.RunFirstPassSearch(new CancelCheck(this.ShouldStop));
                            String key = matrix.GetSortedKey();
                            if (!seen.Contains(key)) {
                                // Evaluate runs on the whole dme; the score is then set on the
                                // clone explicitly, because the clone is what joins the
                                // population.
                                dme.Score = dme.Evaluate(new CancelCheck(this.ShouldStop));
                                Candidate individual = dme.Clone();
                                individual.Score = dme.Score;
                                population.Add(individual);
                                this.d();

                                seen.Add(key);
                                // A lower score counts as better throughout; an individual that
                                // beats dmh while the population fills becomes the new best before
                                // evolution starts.
                                if (dme.Score < dmh) {
                                    dmh = dme.Score;
                                    b();
                                    c();
                                }
                            }
                        }

                        // sorted is a separate ordered copy, so positions in population stay fixed
                        // and the member at the end of sorted can be located again with IndexOf.
                        List<Candidate> sorted = new List<Candidate>();
                        foreach (Candidate individual in population)
                            sorted.Add(individual);
                        sorted.Sort();

                        // Each pass of this loop is one generation; it exits only by returning
                        // when ShouldStop reports true.
                        while (true) {
                            //Calcul des sommes des fitness
                            double fitnessSum = 0;
                            // Weights are 1/(score - offset), with offset at 99% of the score of
                            // sorted[0], which sharpens selection: with that score at 2.0 the
                            // offset is 1.98, so that individual weighs 1/0.02 = 50 while a score
                            // of 3.0 weighs 1/1.02, about 0.98.
                            double offset = sorted[0].Score * 0.99;
                            // The sum runs over exactly populationSize entries, which the filling
                            // loop above guarantees exist.
                            for (int i = 0; i < populationSize; i++)
                                fitnessSum += 1.0 / (population[i].Score - offset);

                            //Sélection
                            List<Candidate> offspring = new List<Candidate>();
                            // offspringKeys stops a design produced twice in the same round from
                            // being scored and added twice.
                            List<String> offspringKeys = new List<string>();
                            Candidate parent1, parent2;
                            List<Candidate> children = new List<Candidate>();
                            // Rounds of selection, crossover and mutation repeat until at least
                            // one child is feasible and new; a round whose children all violate
                            // constraints or repeat known keys adds nothing and is retried.
                            do {
                                children.Clear();
                                // Both parents come back as clones, and the same individual may be
                                // drawn for both.
                                parent1 = SelectByRoulette(fitnessSum, population, offset);
                                parent2 = SelectByRoulette(fitnessSum, population, offset);
                                // The cut points are independent draws over the attribute count,
                                // so cut1 may be greater than, equal to or less than cut2.
                                int cut1 = random.Next(matrix.Space.NamedAttributes.Count);
                                int cut2 = random.Next(matrix.Space.NamedAttributes.Count);

                                children.AddRange(CrossoverColumns(parent1, parent2, cut1, cut2));

                                //Mutation
                                foreach (Candidate child in children) {
                                    // Mutation alters the child in place before the feasibility
                                    // check, so a swap that creates a violation discards the whole
                                    // child.
                                    MutateBySwap(child);
                                    if (!child.VisibleNodes[0].FindViolation()) {
                                        String childKey = child.VisibleNodes[0].GetSortedKey();
                                        // A child is evaluated only when its key is new to both
                                        // the population and this round.
                                        if (!seen.Contains(childKey) && !offspringKeys.Contains(childKey)) {
                                            if (this.ShouldStop())
                                                return;
                                            double score;
                                            score = child.Evaluate(new CancelCheck(this.ShouldStop));
                                            child.Score = score;
                                            offspring.Add(child);
                                            this.d();
                                            offspringKeys.Add(childKey);
                                        }
                                    }
                                }
                            }
                            while (offspring.Count <= 0);

                            //Mis à jour de la population
                            if (offspring.Count > 0) {
                                // Only offspring[0] after sorting enters the population; the other
                                // children of the round are dropped.
                                offspring.Sort();

                                // The key of the member at the end of sorted leaves seen before
                                // its slot is overwritten, so that design may be produced again
                                // later, and the newcomer's key is added.
                                seen.Remove(sorted[populationSize - 1].VisibleNodes[0].GetSortedKey());
                                // IndexOf finds the replaced member by reference, because sorted
                                // holds the same objects as population in a different order.
                                population[population.IndexOf(sorted[populationSize - 1])] = offspring[0];
                                seen.Add(offspring[0].VisibleNodes[0].GetSortedKey());
                            }

                            sorted.Clear();
                            foreach (Candidate individual in population)
                                sorted.Add(individual);
                            sorted.Sort();

                            // Each round replaces exactly one member, so the count stays at
                            // populationSize here; the else branch only logs.
                            if (population.Count == populationSize) {
                                if (this.ShouldStop())
                                    return;
                                //Mis à jour du meilleur individu
                                if (sorted[0].Score < dmh) {
                                    // The revision and violation counters belong to the running
                                    // search, not to the stored individual, so they are saved and
                                    // written back onto the new clone of the best member.
                                    ulong revisions = dme.RevisionCount;
                                    int violations = dme.ViolationCount;
                                    dme = sorted[0].Clone();
                                    dme.RevisionCount = revisions;
                                    dme.ViolationCount = violations;
                                    dmh = sorted[0].Score;

                                    b();
                                    c();
                                }
                            }
                            else
                                Log(StringTable.a(32260));

                            generation++;
                            // Every generation is logged up to 300, then only every hundredth, so
                            // 299 and 300 are logged, then 400, 500 and so on.
                            if (generation <= 300 || generation % 100 == 0)
                                Log(StringTable.a(32377) + generation.ToString() + StringTable.a(32321));
                        }
                    }
                }
            }
            // Steady-state variant with row crossover and value mutation: the same replace-one
            // scheme as above, but filled by second-pass searches and with an extra constraint
            // check on each child.
            while (true) {
                //Construction de la population
                List<string> seen = new List<string>();

                if (this.ShouldStop())
                    return;
                // The fill-then-evolve structure matches the swap variant; only the search pass
                // and the operators differ.
                foreach (DesignMatrix matrix in dme.VisibleNodes) {
                    while (population.Count < populationSize) {
                        if (this.ShouldStop())
                            return;
                        // The second-pass search produces each new individual of this variant
                        // before its key is checked.
                        matrix.RunSecondPassSearch(new CancelCheck(this.ShouldStop));

                        String key = matrix.GetSortedKey();
                        if (!seen.Contains(key)) {
                            dme.Score = dme.Evaluate(new CancelCheck(this.ShouldStop));
                            Candidate individual = dme.Clone();
                            individual.Score = dme.Score;
                            population.Add(individual);
                            this.d();

                            seen.Add(key);
                            if (dme.Score < dmh) {
                                dmh = dme.Score;

                                b();
                                c();
                            }
                        }
                    }

                    List<Candidate> sorted = new List<Candidate>();
                    foreach (Candidate individual in population)
                        sorted.Add(individual);
                    sorted.Sort();

                    while (true) {
                        //Calcul des sommes des fitness
                        double fitnessSum = 0;
                        double offset = sorted[0].Score * 0.99;
                        for (int i = 0; i < populationSize; i++)
                            fitnessSum += 1.0 / (population[i].Score - offset);

                        //Sélection
                        List<Candidate> offspring = new List<Candidate>();
                        List<String> offspringKeys = new List<string>();
                        Candidate parent1, parent2;

                        List<Candidate> children = new List<Candidate>();
                        do {
                            children.Clear();
                            parent1 = SelectByRoulette(fitnessSum, population, offset);
                            parent2 = SelectByRoulette(fitnessSum, population, offset);
                            // Row cut points are drawn over Space.Depth, the same row count the
                            // mutation operators use.
                            int cut1 = random.Next(matrix.Space.Depth);
                            int cut2 = random.Next(matrix.Space.Depth);

                            children.AddRange(CrossoverRows(parent1, parent2, cut1, cut2));

                            //Mutation
                            foreach (Candidate child in children) {
                                // Value mutation uses the shared random field passed in, and
                                // changes at most one random row per selected attribute.
                                MutateByValue(child, random);
                                // Both checks must pass, AnyConstraintViolated and FindViolation
                                // each returning false, before the child's key is even built.
                                if (!child.VisibleNodes[0].AnyConstraintViolated() && !child.VisibleNodes[0].FindViolation()) {
                                    String childKey = child.VisibleNodes[0].GetSortedKey();
                                    if (!seen.Contains(childKey) && !offspringKeys.Contains(childKey)) {
                                        if (this.ShouldStop())
                                            return;
                                        double score;
                                        score = child.Evaluate(new CancelCheck(this.ShouldStop));
                                        child.Score = score;
                                        offspring.Add(child);
                                        this.d();
                                        offspringKeys.Add(childKey);
                                    }
                                }
                            }
                        }
                        while (offspring.Count <= 0);

                        //Mis à jour de la population
                        if (offspring.Count > 0) {
                            offspring.Sort();

                            seen.Remove(sorted[populationSize - 1].VisibleNodes[0].GetSortedKey());
                            population[population.IndexOf(sorted[populationSize - 1])] = offspring[0];
                            seen.Add(offspring[0].VisibleNodes[0].GetSortedKey());
                        }

                        sorted.Clear();
                        foreach (Candidate individual in population)
                            sorted.Add(individual);
                        sorted.Sort();

                        if (population.Count == populationSize) {
                            if (this.ShouldStop())
                                return;
                            //Mis à jour du meilleur individu
                            if (sorted[0].Score < dmh) {
                                ulong revisions = dme.RevisionCount;
                                int violations = dme.ViolationCount;
                                dme = sorted[0].Clone();
                                dme.RevisionCount = revisions;
                                dme.ViolationCount = violations;
                                dmh = sorted[0].Score;

                                b();
                                c();
                            }
                        }
                        else
                            Log(StringTable.a(32260));

                        generation++;
                        if (generation <= 300 || generation % 100 == 0)
                            Log(StringTable.a(32377) + generation.ToString() + StringTable.a(32321));
                    }
                }
            }
        }

        // Generational variants: each generation builds a full new population and carries over the
        // two members at the front of sorted unchanged.
        if (swapOperators) {
            while (true) {
                //Construction de la population
                List<string> seen = new List<string>();

                if (this.ShouldStop())
                    return;
                // Filling works as in the steady-state variants, with seen barring duplicates
                // while the first population is built.
                foreach (DesignMatrix matrix in dme.VisibleNodes) {
                    while (population.Count < populationSize) {
                        if (this.ShouldStop())
                            return;
                        matrix.RunFirstPassSearch(new CancelCheck(this.ShouldStop));

                        String key = matrix.GetSortedKey();
                        if (!seen.Contains(key)) {
                            dme.Score = dme.Evaluate(new CancelCheck(this.ShouldStop));
                            Candidate individual = dme.Clone();
                            individual.Score = dme.Score;
                            population.Add(individual);
                            this.d();

                            seen.Add(key);
                            if (dme.Score < dmh) {
                                dmh = dme.Score;

                                b();
                                c();
                            }
                        }
                    }

                    // keys lists designs accepted into the next generation; it is cleared every
                    // generation, so duplicates are barred only within one generation.
                    List<Candidate> sorted = new List<Candidate>();
                    List<string> keys = new List<string>();

                    foreach (Candidate individual in population)
                        sorted.Add(individual);
                    sorted.Sort();

                    while (true) {
                        List<Candidate> offspring = new List<Candidate>();
                        keys.Clear();
                        //Calcul des sommes des fitness
                        double fitnessSum = 0;
                        // The weights come from the current generation and stay fixed while the
                        // next generation fills, even as children are added.
                        double offset = sorted[0].Score * 0.99;
                        for (int i = 0; i < populationSize; i++)
                            fitnessSum += 1.0 / (population[i].Score - offset);

                        //Elitisme
                        for (int i = 0; i < 2; i++) {
                            offspring.Add(sorted[i]);
                            keys.Add(sorted[i].VisibleNodes[0].GetSortedKey());
                        }

                        //Sélection
                        List<Candidate> children = new List<Candidate>();
                        Candidate parent1, parent2;
                        bool full = false;
                        // Crossover rounds continue until the new generation reaches
                        // populationSize; each round contributes zero, one or two children.
                        do {
                            children.Clear();
                            parent1 = SelectByRoulette(fitnessSum, population, offset);
                            parent2 = SelectByRoulette(fitnessSum, population, offset);
                            int cut1 = random.Next(matrix.Space.NamedAttributes.Count);
                            int cut2 = random.Next(matrix.Space.NamedAttributes.Count);

                            children.AddRange(CrossoverColumns(parent1, parent2, cut1, cut2));

                            //Mutation
                            foreach (Candidate child in children) {
                                MutateBySwap(child);
                                if (!child.VisibleNodes[0].FindViolation()) {
                                    String childKey = child.VisibleNodes[0].GetSortedKey();
                                    // Only keys of this generation are checked, so a child may
                                    // repeat a design from the previous generation.
                                    if (!keys.Contains(childKey)) {
                                        if (this.ShouldStop())
                                            return;
                                        double score;
                                        score = child.Evaluate(new CancelCheck(this.ShouldStop));
                                        child.Score = score;
                                        offspring.Add(child);
                                        this.d();
                                        keys.Add(childKey);
                                    }
                                }
                                // The size check follows each child, so when the first child fills
                                // the last slot, the second child of that pair is not processed.
                                if (offspring.Count == populationSize) {
                                    full = true;
                                    break;
                                }
                            }
                        }
                        while (!full);

                        //Mis à jour de la population
                        population = offspring;

                        // population now refers to the offspring list, so the next generation
                        // draws its weights and parents from it; sorted is rebuilt for the best
                        // check.
                        sorted.Clear();
                        foreach (Candidate individual in population)
                            sorted.Add(individual);
                        sorted.Sort();

                        if (population.Count == populationSize) {
                            if (this.ShouldStop())
                                return;
                            //Mis à jour du meilleur individu
                            if (sorted[0].Score < dmh) {
                                ulong revisions = dme.RevisionCount;
                                int violations = dme.ViolationCount;
                                dme = sorted[0].Clone();
                                dme.RevisionCount = revisions;
                                dme.ViolationCount = violations;
                                dmh = sorted[0].Score;

                                b();
                                c();
                            }
                        }
                        else
                            Log(StringTable.a(32260));

                        generation++;
                        // Unlike the steady-state variants, every generation is logged.
                        Log(StringTable.a(32377) + generation.ToString() + StringTable.a(32321));
                    }
                }
            }
        }
        // Generational variant with row crossover and value mutation, reached only when both flags
        // are false.
        while (true) {
            //Construction de la population
            List<string> seen = new List<string>();

            if (this.ShouldStop())
                return;
            foreach (DesignMatrix matrix in dme.VisibleNodes) {
                while (population.Count < populationSize) {
                    if (this.ShouldStop())
                        return;
                    matrix.RunSecondPassSearch(new CancelCheck(this.ShouldStop));

                    String key = matrix.GetSortedKey();
                    if (!seen.Contains(key)) {
                        dme.Score = dme.Evaluate(new CancelCheck(this.ShouldStop));
                        Candidate individual = dme.Clone();
                        individual.Score = dme.Score;
                        population.Add(individual);
                        this.d();

                        seen.Add(key);
                        if (dme.Score < dmh) {
                            dmh = dme.Score;

                            b();
                            c();
                        }
                    }
                }

                List<Candidate> sorted = new List<Candidate>();
                List<string> keys = new List<string>();

                foreach (Candidate individual in population)
                    sorted.Add(individual);
                sorted.Sort();

                // Each pass builds and installs one full generation, and ends only by returning on
                // a stop request.
                while (true) {
                    List<Candidate> offspring = new List<Candidate>();
                    keys.Clear();
                    //Calcul des sommes des fitness
                    double fitnessSum = 0;
                    double offset = sorted[0].Score * 0.99;
                    for (int i = 0; i < populationSize; i++)
                        fitnessSum += 1.0 / (population[i].Score - offset);

                    //Elitisme
                    for (int i = 0; i < 2; i++) {
                        offspring.Add(sorted[i]);
                        keys.Add(sorted[i].VisibleNodes[0].GetSortedKey());
                    }

                    //Sélection
                    List<Candidate> children = new List<Candidate>();
                    Candidate parent1, parent2;
                    bool full = false;
                    do {
                        children.Clear();
                        parent1 = SelectByRoulette(fitnessSum, population, offset);
                        parent2 = SelectByRoulette(fitnessSum, population, offset);
                        int cut1 = random.Next(matrix.Space.Depth);
                        int cut2 = random.Next(matrix.Space.Depth);

                        children.AddRange(CrossoverRows(parent1, parent2, cut1, cut2));

                        //Mutation
                        foreach (Candidate child in children) {
                            MutateByValue(child, random);
                            if (!child.VisibleNodes[0].AnyConstraintViolated() && !child.VisibleNodes[0].FindViolation()) {
                                String childKey = child.VisibleNodes[0].GetSortedKey();
                                if (!keys.Contains(childKey)) {
                                    if (this.ShouldStop())
                                        return;
                                    double score;
                                    score = child.Evaluate(new CancelCheck(this.ShouldStop));
                                    child.Score = score;
                                    offspring.Add(child);
                                    this.d();
                                    keys.Add(childKey);
                                }
                            }
                            if (offspring.Count == populationSize) {
                                full = true;
                                break;
                            }
                        }
                    }
                    while (!full);

                    //Mis à jour de la population
                    population = offspring;

                    sorted.Clear();
                    foreach (Candidate individual in population)
                        sorted.Add(individual);
                    sorted.Sort();

                    if (population.Count == populationSize) {
                        if (this.ShouldStop())
                            return;
                        //Mis à jour du meilleur individu
                        if (sorted[0].Score < dmh) {
                            ulong revisions = dme.RevisionCount;
                            int violations = dme.ViolationCount;
                            dme = sorted[0].Clone();
                            dme.RevisionCount = revisions;
                            dme.ViolationCount = violations;
                            dmh = sorted[0].Score;

                            b();
                            c();
                        }
                    }
                    else
                        Log(StringTable.a(32260));

                    generation++;
                    Log(StringTable.a(32377) + generation.ToString() + StringTable.a(32321));
                }
            }
        }
    }

    /// <summary>
    /// Assignation des paramètres à partir de chaînes de caractères.
    /// </summary>
    public override void ApplyOptions(System.Collections.Generic.Dictionary<string, string> parameters, System.Collections.Generic.List<ParseMessage> messages, SampleSetLoader loader, bool lenient) {
        // Each recognised key is parsed, stored and removed from parameters, so only keys this
        // method did not consume remain afterwards.
        if (parameters.ContainsKey(StringTable.a(32350))) {
            // The size is stored as parsed, with no range check here.
            populationSize = this.ParseInt(parameters[StringTable.a(32350)], StringTable.a(32350), messages);
            parameters.Remove(StringTable.a(32350));
        }

        if (parameters.ContainsKey(StringTable.a(32339))) {
            // Rates are stored as parsed and compared with NextDouble, which lies in [0,1), so a
            // rate of 0 never fires and a rate of 1 or more always does.
            crossoverRate = this.ParseDouble(parameters[StringTable.a(32339)], StringTable.a(32339), messages);
            parameters.Remove(StringTable.a(32339));
        }

        if (parameters.ContainsKey(StringTable.a(32421))) {
            // Same parse path as the crossover rate; the mutation rate is tested once per
            // attribute for every child.
            mutationRate = this.ParseDouble(parameters[StringTable.a(32421)], StringTable.a(32421), messages);
            parameters.Remove(StringTable.a(32421));
        }

        if (parameters.ContainsKey(StringTable.a(24802))) {
            // The flag accepts exactly two string-table values; any other value records an error,
            // throws ParseException and leaves the key in parameters.
            if (parameters[StringTable.a(24802)] == StringTable.a(24825))
                swapOperators = true;
            else if (parameters[StringTable.a(24802)] == StringTable.a(24820))
                swapOperators = false;
            else {
                String message = StringTable.a(32440);
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            parameters.Remove(StringTable.a(24802));
        }

        // The replacement-mode flag follows the same two-value rule and the same error path.
        if (parameters.ContainsKey(StringTable.a(32461))) {
            if (parameters[StringTable.a(32461)] == StringTable.a(24825))
                steadyState = true;
            else if (parameters[StringTable.a(32461)] == StringTable.a(24820))
                steadyState = false;
            else {
                String message = StringTable.a(32456);
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            parameters.Remove(StringTable.a(32461));
        }
    }

    /// <summary>
    /// Convertit des nombres
    /// </summary>
    protected int ParseInt(string text, string name, List<ParseMessage> messages) {
        // The message names the option and is built before parsing, so both failure paths report
        // it the same way.
        String message = StringTable.a(32001) + name + StringTable.a(32586);
        try {
            // Convert.ToInt32 follows the current culture; "abc" raises FormatException and
            // "3000000000" raises OverflowException, and both end in the same ParseException.
            return Convert.ToInt32(text);
        }
        catch (FormatException) {
            messages.Add(new ParseMessage(ParseMessage.Error, message));
            throw new ParseException(message);
        }
        catch (OverflowException) {
            messages.Add(new ParseMessage(ParseMessage.Error, message));
            throw new ParseException(message);
        }
    }
    protected double ParseDouble(string text, string name, List<ParseMessage> messages) {
        String message = StringTable.a(32001) + name + StringTable.a(32586);
        try {
            return Convert.ToDouble(text);
        }
        catch (FormatException) {
            messages.Add(new ParseMessage(ParseMessage.Error, message));
            throw new ParseException(message);
        }
        catch (OverflowException) {
            messages.Add(new ParseMessage(ParseMessage.Error, message));
            throw new ParseException(message);
        }
    }

    /// <summary>
    /// Réalise la mutation du spécimen
    /// </summary>
    private void MutateBySwap(Candidate specimen) {
        // Attribute and row counts come from the first visible matrix, the only one the operators
        // change.
        int attributeCount = specimen.VisibleNodes[0].Space.NamedAttributes.Count;
        int rowCount = specimen.VisibleNodes[0].Space.Depth;
        for (int i = 0; i < attributeCount; i++) {
            // Each attribute mutates independently with probability mutationRate; at 0.1 over 10
            // attributes, about one swap is attempted per child.
            if (random.NextDouble() < mutationRate) {
                int row1 = random.Next(rowCount);
                int row2 = random.Next(rowCount);

                // Needs at least two rows, since the second row is redrawn until it differs from
                // the first.
                while (row1 == row2)
                    row2 = random.Next(rowCount);

                Ngene.Attribute attribute = specimen.VisibleNodes[0].Space.NamedAttributes[i];
                // Clamped or frozen attributes are left untouched, but they still used up their
                // random draw above.
                if (!attribute.IsClamped && !attribute.IsFrozen) {
                    // SelectPair is called only when TrySwap reports that the swap took place.
                    if (attribute.TrySwap(row1, row2, specimen.VisibleNodes[0]))
                        specimen.VisibleNodes[0].SelectPair(row1, row2);
                }
            }
        }
    }
    /// <summary>
    /// Value variant of mutation: at most one row per attribute changes, and the generator passed
    /// in drives both the choices and ChangeValue.
    /// </summary>
    private void MutateByValue(Candidate specimen, Random generator) {
        int attributeCount = specimen.VisibleNodes[0].Space.NamedAttributes.Count;
        int rowCount = specimen.VisibleNodes[0].Space.Depth;
        for (int i = 0; i < attributeCount; i++) {
            if (generator.NextDouble() < mutationRate) {
                // A single row is drawn for each attribute whose draw falls below mutationRate.
                int row = generator.Next(rowCount);

                Ngene.Attribute attribute = specimen.VisibleNodes[0].Space.NamedAttributes[i];
                if (!attribute.IsClamped && !attribute.IsFrozen)
                    attribute.ChangeValue(row, generator, specimen.VisibleNodes[0]);
            }
        }
    }

    /// <summary>
    /// Réalise la fraternisation entre deux spécimens
    /// </summary>
    private List<Candidate> CrossoverColumns(Candidate parent1, Candidate parent2, int start, int end) {
        // Always returns exactly two candidates, either recombined or plain clones of the parents.
        List<Candidate> result = new List<Candidate>();

        //Réalisation du crossover
        if (random.NextDouble() < crossoverRate) {
            // The parents are cloned again here, so the children share no state with the
            // candidates passed in.
            Candidate first = parent1.Clone();
            Candidate second = parent2.Clone();
            // The first child's matrix is copied before it is overwritten, so the second child
            // receives the first parent's original columns rather than the already exchanged ones.
            DesignMatrix copy = first.VisibleNodes[0].Clone();
            first.VisibleNodes[0].CopyColumns(second.VisibleNodes[0], start, end);
            second.VisibleNodes[0].CopyColumns(copy, start, end);

            int firstCount = first.VisibleNodes[0].Space.NamedAttributes.Count;
            for (int i = 0; i < firstCount; i++)
                first.VisibleNodes[0].Space.NamedAttributes[i].PropagateToLinked(first.VisibleNodes[0]);
            
            result.Add(first);

            int secondCount = second.VisibleNodes[0].Space.NamedAttributes.Count;
            for (int j = 0; j < secondCount; j++)
                second.VisibleNodes[0].Space.NamedAttributes[j].PropagateToLinked(second.VisibleNodes[0]);
            
            result.Add(second);
        }
        else {
            result.Add(parent1.Clone());
            result.Add(parent2.Clone());
        }
        return result;
    }
    /// <summary>
    /// Row counterpart of CrossoverColumns, with the same clone and snapshot order, exchanging rows
    /// from start to end instead of columns.
    /// </summary>
    private List<Candidate> CrossoverRows(Candidate parent1, Candidate parent2, int start, int end) {
        List<Candidate> result = new List<Candidate>();

        //Réalisation du crossover
        if (random.NextDouble() < crossoverRate) {
            Candidate first = parent1.Clone();
            Candidate second = parent2.Clone();
            DesignMatrix copy = first.VisibleNodes[0].Clone();
            first.VisibleNodes[0].CopyRows(second.VisibleNodes[0], start, end);
            second.VisibleNodes[0].CopyRows(copy, start, end);

            result.Add(first);
            result.Add(second);
        }
        else {
            result.Add(parent1.Clone());
            result.Add(parent2.Clone());
        }
        return result;
    }

    /// <summary>
    /// Sélection par roulette
    /// </summary>
    private Candidate SelectByRoulette(double total, List<Candidate> candidates, double offset) {
        // threshold is uniform in [0, total); walking the cumulative weights picks each candidate
        // with probability weight/total, so weights of 50, 1 and 1 give the first about 96%.
        double threshold = random.NextDouble() * total;
        double sum = 0;
        // The scan follows population order; only the weights, not the positions, set each
        // candidate's chance.
        for (int i = 0; i < candidates.Count; i++) {
            // This must use the same weight formula as the fitness sum in Execute.
            // Otherwise the draw no longer covers the whole wheel.
            sum += 1.0 / (candidates[i].Score - offset);
            if (sum >= threshold)
                return candidates[i].Clone();
        }
        return null;
    }
}

/// <summary>
/// Deterministic local search that moves each factor value of each row by StepSize in both
/// directions, and keeps sweeping while some move beats dmf.
/// </summary>
class CoordinateSearch : DesignNode {
    /// <summary>
    /// Step used for both trial moves; the default 0.001 takes a value of 0.5 to 0.499 and 0.501,
    /// within the attribute's Low and High bounds.
    /// </summary>
    protected double StepSize = 0.001;

    public CoordinateSearch() {
    }

    /// <summary>
    /// Passes the generator to the base node by reference.
    /// </summary>
    public CoordinateSearch(ref DesignGenerator generator)
        : base(ref generator) {
    }

    public CoordinateSearch(ReportOptions options)
        : base(options) {

    }

    public override string Description => StringTable.a(32074);

    /// <summary>
    /// Execute draws no random numbers, so the same starting design always leads to the same
    /// result.
    /// </summary>
    public override bool IsDeterministic => true;

    /// <summary>
    /// Initialisation
    /// </summary>
    protected override void Initialize() {
    }

    /// <summary>
    /// Lance la recherche par variation de chaque valeur.
    /// </summary>
    protected override void Execute() {
        Log(StringTable.a(32067));
        // matrix refers to dme's first visible node, so every trial write below changes dme
        // directly.
        DesignMatrix matrix = dme.VisibleNodes[0];
        b();
        // storedEvaluations starts from the revision count before any trial move.
        this.storedEvaluations = dme.RevisionCount;

        //Calcul du critère initial
        double initialScore = dmf.Evaluate(new CancelCheck(this.ShouldStop));
        // Each pass of this loop is one sweep; it ends when a stop is requested or a sweep finds
        // no winning move.
        while (!this.ShouldStop()) {
            //bestRow est initialisé à -1 pour éviter un blocage
            //dans le cas où aucune amélioration n'est trouvée
            int bestRow = -1;
            // A sweep tries every row with every factor attribute; dme is replaced only after the
            // whole sweep.
            for (int row = 0; row < matrix.Space.Depth; row++) {
                // Only factor attributes are varied; the other attributes of the space keep their
                // values.
                foreach (Ngene.Attribute attribute in matrix.Space.FactorAttributes) {
                    //value est l'ancienne valeur de l'attribut de la ligne à modifier
                    double value = attribute.ReadValue(matrix, row);

                    //Application de la première variation (valeur - pas)
                    //Comparaison à la précédente solution   
                    attribute.AssignValueAt(matrix, System.Math.Max(value - StepSize, attribute.Low), row);
                    // bestRow only records that some trial won during this sweep; the row it names
                    // is not read afterwards.
                    if (dme.IsBetterThan(dmf, new CancelCheck(this.ShouldStop))) {
                        b();
                        bestRow = row;
                    }

                    //Application de la deuxième variation (valeur + pas)
                    //Comparaison à la meilleure solution rencontrée jusqu'alors
                    attribute.AssignValueAt(matrix, System.Math.Min(value + StepSize, attribute.High), row);
                    // The second trial moves up from the original value, not from the value left
                    // by the first trial.
                    if (dme.IsBetterThan(dmf, new CancelCheck(this.ShouldStop))) {
                        b();
                        bestRow = row;
                    }
                    // The original value is always written back, so every trial in a sweep changes
                    // one value of the design as it stood before the sweep.
                    attribute.AssignValueAt(matrix, value, row);
                }
            }

            //Si l'optimum est le même - break
            if (bestRow < 0)
                break;
            
            // The next sweep starts from a clone of dmf, and matrix is re-pointed to the clone's
            // first node so that later trial writes reach the new dme.
            dme = dmf.Clone();
            matrix = dme.VisibleNodes[0];
            // At every tenth revision, such as 10, 20 and 30, the reference score is evaluated
            // again from dmf.
            if (dme.RevisionCount % 10 == 0) {
                initialScore = dmf.Evaluate(new CancelCheck(this.ShouldStop));
                c();
            }
            
            d();
        }
        // Whether the loop ended through a sweep with no winner or through a stop request, dmf is
        // compared once more with the last reference score, lower counting as better.
        if (dmf.Evaluate(new CancelCheck(this.ShouldStop)) < initialScore) {
            c();
        }
    }

    /// <summary>
    /// Assignation du paramètre à partir d'une chaîne de caractères.
    /// </summary>
    public override void ApplyOptions(System.Collections.Generic.Dictionary<string, string> parameters, System.Collections.Generic.List<ParseMessage> messages, SampleSetLoader loader, bool lenient) {
        // StepSize changes only when the key is present; both conversion failures record the same
        // message and throw, leaving the key in parameters.
        if (parameters.ContainsKey(StringTable.a(32188))) {
            string message = StringTable.a(32179);
            try {
                StepSize = Convert.ToDouble(parameters[StringTable.a(32188)]);
            }
            catch (FormatException) {
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            catch (OverflowException) {
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            parameters.Remove(StringTable.a(32188));
        }
    }
}

/// <summary>
/// Recherche par échange de lignes avec un ensemble de candidats
/// </summary>
class LocalSearch2 : DesignNode {
    /// <summary>
    /// Lignes candidates
    /// </summary>
    protected List<List<double>> Candidates;
    /// <summary>
    /// Le nombre de modification maximum
    /// </summary>
    private int maxEvaluations = 200000;
    /// <summary>
    /// Sample set looked up by name through the loader given to ApplyOptions when the option value
    /// is not an integer.
    /// </summary>
    private SampleSet loader;

    public int MaxEvaluations {
        get => maxEvaluations;
        set => maxEvaluations = value;
    }

    public SampleSet Loader {
        get => loader;
        set => loader = value;
    }

    public LocalSearch2(ReportOptions options)
        : base(options) {
    }

    public override string Description => StringTable.a(32205);

    /// <summary>
    /// Spécifie l'optimum initial
    /// </summary>
    public override bool PrepareRun(bool report) {
        // When a start state exists, it is restored and the random row selection below is
        // skipped.
        bool restored = StartState != null;
        if (restored)
            dme = StartState.Clone();
        else {
            Run();
            if (dme == null)
                return false;
        }

        //Les lignes candidates
        Candidates = dme.VisibleNodes[0].Space.CopyResults();
        // candidateCount is taken before SelectRandomRows receives the pool by reference, so the
        // logged count is the pool size before selection.
        int candidateCount = Candidates.Count;
        if (!restored) {
            //Le nombre de configurations nécessaires
            dme.VisibleNodes[0].SelectRandomRows(ref Candidates, new CancelCheck(this.ShouldStop));
            // The matrix reports why selection stopped; each reason other than cancellation is
            // logged with its own message, and every listed reason makes preparation return false.
            if (dme.VisibleNodes[0].stopReason == DesignMatrix.StopCancelled)
                return false;
            else if (dme.VisibleNodes[0].stopReason == DesignMatrix.StopIterationLimit) {
                Log(StringTable.a(32220) + candidateCount.ToString() + StringTable.a(31981));
                return false;
            }
            else if (dme.VisibleNodes[0].stopReason == DesignMatrix.StopNotOptimal) {
                Log(StringTable.a(31974) + candidateCount.ToString() + StringTable.a(31981));
                return false;
            }
            else if (dme.VisibleNodes[0].stopReason == DesignMatrix.StopInsufficientRows) {
                Log(StringTable.a(31713));
                return false;
            }

            // An empty pool after selection leaves no row to swap in, so preparation fails.
            if (Candidates.Count < 1) {
                Log(StringTable.a(31029));
                return false;
            }
            // A fresh design starts its revision count at 1; a restored state keeps its own count.
            dme.RevisionCount = 1;
        }
        // dmh and dmf are both reset to the starting design, fresh or restored.
        dmh = dme.Evaluate(new CancelCheck(this.ShouldStop));
        dmf = dme.Clone();

        // Restored states are never reported here, and the restarts inside Execute pass false.
        if (report && !restored)
            c();
        return true;
    }

    /// <summary>
    /// Optimise le plan recherché
    /// </summary>
    protected override void Execute() {
        // best holds the best design across all restarts, and it is what dmf is set to at both
        // points where Execute returns.
        Candidate best = dme.Clone();

        for (bool skip = true; true; ) {
            //On lance <<skip>> que la première fois pour bien initialiser
            //les variables
            if (skip == true) {
                skip = false;
            }
            else {
                // The revision count survives restarts: it is saved before PrepareRun rebuilds dme
                // and written back afterwards.
                ulong revisions = dme.RevisionCount;
                if (!PrepareRun(false)) {
                    // A failed preparation is retried at once unless a stop was requested.
                    if (!this.ShouldStop())
                        continue;
                    // A restart leaves dmf on its own design, so the best one found is handed on.
                    dmf = best;
                    return;
                }
                dme.RevisionCount = revisions;
            }
            
            bool improved = true;
            // Row indices in the sweep run over Space.Width.
            int rowCount = dme.VisibleNodes[0].Space.Width;
            while (improved) {
                improved = false;
                // A sweep visits every row index once; a sweep with any accepted swap triggers
                // another full sweep, and a sweep without one leads to a restart.
                for (int row = 0; row < rowCount; row++) {
                    // bestForRow starts as the unchanged design, so only a swap that beats the
                    // current design can be accepted.
                    Candidate bestForRow = dme.Clone();
                    List<double> replacedRow = null;
                    int bestIndex = -1;
                    bool found = false;
                    int index = 0;
                    //Cette boucle permet d'effectuer en même temps le test de
                    //toutes les configurations possibles pour chaque ligne
                    foreach (List<double> candidate in Candidates) {
                        if (this.ShouldStop()) {
                            dmf = best;
                            return;
                        }
                        // Infeasible candidates are skipped without touching the row, but index
                        // still advances, so it stays aligned with positions in Candidates.
                        if (dme.VisibleNodes[0].IsFeasibleRow(row, candidate)) {
                            List<double> oldRow = dme.VisibleNodes[0].GetRow(row);
                            // Candidates[index] is the same list as candidate, since index counts
                            // the foreach position.
                            List<double> newRow = Candidates[index];
                            dme.VisibleNodes[0].SetRow(row, newRow);

                            // Only violation-free designs are compared, and d is called once for
                            // each of them.
                            if (!dme.VisibleNodes[0].FindViolation()) {
                                d();
                                if (dme.IsBetterThan(bestForRow, new CancelCheck(this.ShouldStop))) {
                                    bestForRow = dme.Clone();
                                    replacedRow = oldRow;
                                    bestIndex = index;
                                    found = true;
                                }
                            }
                            dme.VisibleNodes[0].SetRow(row, oldRow);
                        }
                        index++;
                    }

                    if (found) {
                        // bestForRow was cloned before the trials, so the current revision count
                        // is copied onto it to keep the counter running.
                        ulong revisionCount = dme.RevisionCount;
                        dme = bestForRow;
                        dme.RevisionCount = revisionCount;

                        //La ligne retirée du plan rejoint les candidats
                        Candidates.RemoveAt(bestIndex);
                        // The chosen candidate leaves the pool and the row it replaced joins it,
                        // so the pool size stays the same; a pool of 50 still holds 50 rows after
                        // every swap.
                        Candidates.Add(replacedRow);

                        // dmh and dmf follow the current design after each accepted swap, even
                        // while it is worse than best from an earlier restart.
                        dmh = dme.Evaluate(new CancelCheck(this.ShouldStop));
                        dmf = dme.Clone();
                        dmf.Touch();

                        // best changes only when the current design beats it; the stall timer and
                        // stored evaluations are updated only when their flags are on.
                        if (dme.IsBetterThan(best, new CancelCheck(this.ShouldStop))) {
                            c();
                            best = dme.Clone();
                            if (StallLimitEnabled)
                                lastImprovementTime = DateTime.Now;
                            if (TrackBestState)
                                storedEvaluations = dme.RevisionCount;
                        }
                        improved = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Assigne le paramètre à partir d'un string
    /// </summary>
    public override void ApplyOptions(System.Collections.Generic.Dictionary<string, string> parameters, System.Collections.Generic.List<ParseMessage> messages, SampleSetLoader loadSamples, bool lenient) {
        // The value is first read as an integer for MaxEvaluations; if it is not one, it is
        // trimmed, lower-cased and treated as a sample set name.
        if (parameters.ContainsKey(StringTable.a(30829))) {
            bool notNumber = false;
            try {
                MaxEvaluations = Convert.ToInt32(parameters[StringTable.a(30829)]);
            }
            catch (FormatException) {
                notNumber = true;
            }
            catch (OverflowException) {
                notNumber = true;
            }
            if (notNumber) {
                string name = parameters[StringTable.a(30829)].Trim().ToLower();
                // A name the loader cannot resolve is an error only when lenient is false; in
                // lenient mode Loader just becomes null.
                Loader = loadSamples(name);
                if (Loader == null && !lenient) {
                    string message = StringTable.a(30818);
                    messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
            }
            // The key is removed on every path that does not throw.
            parameters.Remove(StringTable.a(30829));
        }
    }

    /// <summary>
    /// Détermine la taille de l'ensemble de candidats selon le modèle
    /// </summary>
    public override void ApplyLevel(int modelType) {
        // Model type codes come in pairs, each pair selecting one cached setting; 13 stands alone,
        // and any other code leaves MaxEvaluations unchanged.
        if (modelType == 1 || modelType == 14)
            MaxEvaluations = SettingsStore.CachedMnlFederovCandidateSetSize;
        else if (modelType == 7 || modelType == 15)
            MaxEvaluations = SettingsStore.CachedRpFederovCandidateSetSize;
        else if (modelType == 10 || modelType == 18)
            MaxEvaluations = SettingsStore.CachedRpPanelFederovCandidateSetSize;
        else if (modelType == 8 || modelType == 16)
            MaxEvaluations = SettingsStore.CachedEcFederovCandidateSetSize;
        else if (modelType == 11 || modelType == 19)
            MaxEvaluations = SettingsStore.CachedEcPanelFederovCandidateSetSize;
        else if (modelType == 9 || modelType == 17)
            MaxEvaluations = SettingsStore.CachedRpEcFederovCandidateSetSize;
        else if (modelType == 12 || modelType == 20)
            MaxEvaluations = SettingsStore.CachedRpEcPanelFederovCandidateSetSize;
        else if (modelType == 13)
            MaxEvaluations = SettingsStore.CachedModelAveragingFederovCandidateSetSize;
    }
}
