/*
 * Adds a public document reference to the partial TransferParams class.
 */
namespace OpenSeesPL
{
    public partial class TransferParams
    {
        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        public OpenSeesPLDoc plDoc;
    }
}
