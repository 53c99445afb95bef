using UnityEngine;



using ProtoBuf;


using RentaBex.WelviNor.Plugin.Domain.Events.Sharables;
using RentaBex.WelviNor.Allalor.Domain.Message;

using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Domain.Message;
using RentaBex.WelviNor.Plugin.Domain.Scores;
using RentaBex.WelviNor.Plugin.Domain.ServicesAccess;
using RentaBex.WelviNor.Plugin.Domain.Options;
using TorsaNix.Foundation;
using RentaBex.WelviNor.Plugin.Domain;


public class InitialGameManager : MonoSingleton<InitialGameManager> {

    #region Public Properties
    public GameInfo GameInfo { get; set; }
    #endregion


    protected override void Init()
    {
        GameInfo = new GameInfo("InitialGameManager");
    }

}
