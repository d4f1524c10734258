/// <summary>
/// Builds a result table on demand; a PropertyElement holds one so that its table is made only
/// when the element is shown.
/// </summary>
public delegate System.Data.DataTable Accessor();
