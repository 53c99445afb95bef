namespace LorvaTor.TutorialModule
{
	/// <summary>
	/// A condition a tutorial step waits for. Begin resets it and hooks it to the game; Verify
	/// tells whether it is met; Cease unhooks it when the step ends.
	/// </summary>
	[System.Serializable]
	public abstract class TutorialDependency
	{
		protected bool mIsSatisfied;

		public void Begin()
		{
			mIsSatisfied = false;
			Initialize();
		}

		protected abstract void Initialize();

		public abstract bool Verify();

		public abstract void Cease();
	}
}
