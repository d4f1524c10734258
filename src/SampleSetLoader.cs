/// <summary>
/// Looks up a named data set (design, measures or other table) by the name a script gives it;
/// null when there is none. Search stages receive it with their options.
/// </summary>
public delegate SampleSet SampleSetLoader(string name);
