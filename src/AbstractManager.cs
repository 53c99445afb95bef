/*
 * Base for singleton managers. Awake raises the static ManagerCreated event and then calls Init,
 * and Start later calls LateInitialize, so LateInitialize can rely on Init having run. All
 * managers share one static Dispatcher, which stays null until SetSharedDispatcher is called.
 */
using System;
using Allalor.Firebird.Dispatch;

public abstract class AbstractManager : MonoSingleton<AbstractManager>
{
	public static event Action<AbstractManager> ManagerCreated;

    private static Dispatcher s_SharedDispatcher;

    protected static Dispatcher Dispatcher
    {
        get { return s_SharedDispatcher; }
    }

    private void Awake()
	{
        ManagerCreated.SafeInvoke(this);

        Init();
	}

    private void Start()
    {
        LateInitialize();
    }

    protected virtual void LateInitialize() { }

    public static void SetSharedDispatcher(Dispatcher aDispatcher)
    {
        s_SharedDispatcher = aDispatcher;
    }
}
