/// <summary>
/// The position of an edited tile, sent to other editors as JSON.
/// </summary>
public class AIData
{
    public float x, y;

    public AIData(float x, float y)
    {
        this.x = x;
        this.y = y;
    }
}
