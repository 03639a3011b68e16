/// <summary>
/// A screen fade whose amount is set through Range (see FadeUI).
/// </summary>
public interface IFade
{
    float Range { get; set; }
}
