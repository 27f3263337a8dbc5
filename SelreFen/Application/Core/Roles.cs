namespace SelreFen.Application.Core
{
    /// <summary>
    /// User roles, ordered from the least to the most rights.
    /// </summary>
    public enum Roles
    {
        SYLAVIO_USER = 0,
        Administrator = 1,
        Destroyer = 2
    }
}
