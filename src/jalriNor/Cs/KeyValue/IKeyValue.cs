/*
 * Declares no members; implementing it marks a type and requires nothing.
 */
namespace jalriNor.Cs.KeyValue
{
    public interface IKeyValue
    {
    }
}
