namespace SYLAVIO.BTLE
{
    /// <summary>
    /// How much a factory reset clears: Part (SF,1) keeps the name and private services, All (SF,2) clears everything.
    /// </summary>
    public enum FactoryResetLevel
    {
        Part,
        All
    }
}
