/// <summary>
/// What a run recorded in Ngene.ExecutionInfo did: nothing yet, a design search or an estimation.
/// </summary>
public enum ExecutionKind
{
    None,
    Design,
    Estimation
}
