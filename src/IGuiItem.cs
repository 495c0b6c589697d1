/// <summary>
/// Editor tooling: an item the reflection inspector can draw.
/// </summary>
public interface IGuiItem
{
}
