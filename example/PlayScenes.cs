public static partial class Scenes
{
    static void BuildPlay(string name) { }
}
