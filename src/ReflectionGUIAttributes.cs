/// <summary>
/// Editor tooling: the delegate that draws one item in the reflection inspector.
/// </summary>
public class ReflectionGUIAttributes
{
	public delegate void DrawElement();
}
