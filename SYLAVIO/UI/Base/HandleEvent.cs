/*
 * Parameterless callbacks that return a boolean result for validating and validated checks.
 */
namespace SYLAVIO.UI.Base
{
    public delegate bool ValidatingHandle();
    public delegate bool ValidatedHandle();
}
