/// <summary>
/// The screen width in the units of the game's layout: WIDTH / 45 is half the camera's width
/// (Globals.MAIN_CAMERA_WIDTH / 2), the distance from the centre to either edge.
/// </summary>
public static class XResolution
{
    public static float WIDTH = 320f;
}
