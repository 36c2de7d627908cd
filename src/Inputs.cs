public enum Inputs
{
}
