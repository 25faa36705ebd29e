namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Holds the result of a fragment.
    /// </summary>
    public class LNGFragmentResultPack
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Draravo.LiMA_NG.Droid.LNGFragmentResultPack"/> class.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="data">Data.</param>
        public LNGFragmentResultPack(LNGFragment sender, object data)
        {
            // Captures which fragment produced the result, together with its payload. Both are
            // read-only after construction.
            Sender = sender;
            Data = data;
        }

        /// <summary>
        /// Gets the sender fragment.
        /// </summary>
        /// <value>The sender.</value>
        public LNGFragment Sender { get; private set; }

        /// <summary>
        /// Gets the result of the fragment.
        /// </summary>
        /// <value>The data.</value>
        public object Data { get; private set; }
    }
}
