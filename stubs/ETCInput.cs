// A stand-in for Easy Touch Controls' touch joystick: it hands on to UnityEngine.Input.GetAxis, which the host sets.
public static class ETCInput
{
    public static float GetAxis(string axisName) => UnityEngine.Input.GetAxis(axisName);
}
