/*
 * The constructor takes a model byte but stores nothing.
 */
namespace ElsaBex
{
    public class WircModel
    {
        public WircModel(byte model)
        {
        }
    }
}
