namespace CompactJobManager
{
	/// <summary>
	/// Description résumée de CustomJobState.
	/// </summary>
	public abstract class CustomJobState
	{
		/// <summary>
		/// The protected constructor means only derived classes can create instances.
		/// </summary>
		protected CustomJobState ()
		{
		}
	}
}
