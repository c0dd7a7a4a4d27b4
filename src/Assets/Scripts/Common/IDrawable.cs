/// <summary>
/// Contract for objects that render themselves when Draw is called.
/// </summary>
public interface IDrawable {
    void Draw();
}
