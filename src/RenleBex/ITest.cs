/*
 * Declares an interface with two readable, writable integer properties.
 */
namespace RenleBex
{
    public interface ITest
    {
        int luku1 { get; set; }
        int luku2 { get; set; }
    }
}
