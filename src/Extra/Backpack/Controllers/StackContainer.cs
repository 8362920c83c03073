namespace Extra.Backpack.Controllers
{
    /// <summary>
    /// The items the player carries through a room; each new room starts with none.
    /// </summary>
    public class StackContainer
    {
        /// <summary>
        /// No room of this game gives items to carry, so there is nothing to drop.
        /// </summary>
        public void RemoveAll()
        {
        }
    }
}
