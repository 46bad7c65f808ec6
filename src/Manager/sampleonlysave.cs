/*
 * Declares an empty class with no members in the manager namespace.
 */
namespace PMSBL.Manager
{
    public class sampleonlysave
    {
    }
}
