/// <summary>
/// Editor tooling: an item of a list in the reflection inspector.
/// </summary>
public interface IListGuiItem
{
}
