namespace MMO.Client.Unity.IoC
{
	/// <summary>
	/// The client's container; Core.IoCContainerConfig registers its services.
	/// </summary>
	public class Container : MMO.Common.IoC.Container
	{
		static Container s_instance;

		public static Container Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new Container();
					s_instance.Config();
				}
				return s_instance;
			}
		}

		protected override void Config()
		{
		}
	}
}
