/// <summary>
/// Carries the id that the sprite store returns for a saved sprite.
/// </summary>
public class SpriteId
{
    public int id;
}
