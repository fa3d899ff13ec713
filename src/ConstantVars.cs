public static class ConstantVars
{
    // The image pipeline and the sprite store, served on this machine.
    private const string SERVER_URL = "http://localhost:5057/";

    public const string MODEL_URL = SERVER_URL + "model";
    public const string COLOUR_SHIFT_URL = SERVER_URL + "colourshift";
    public const string DESCRIPTION_URL = SERVER_URL + "description";
    public const string SPRITE_STORE_URL = SERVER_URL + "sprites";

    public const float TILE_SIZE = 1f;
}
