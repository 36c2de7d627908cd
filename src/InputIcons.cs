public static class InputIcons
{
    public static void UpdateInputs() { }
}
