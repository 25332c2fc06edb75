namespace BWPMModels
{
    /// <summary>
    /// Reply row of the script generator's web service (MyScriptController); no screen uses it yet.
    /// </summary>
    public class MyScriptGenerator
    {
    }
}
