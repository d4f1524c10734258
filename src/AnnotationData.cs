/// <summary>
/// Free data a caller can attach to a node of the selection tree; the tree itself does not read it.
/// </summary>
public class AnnotationData
{
}
