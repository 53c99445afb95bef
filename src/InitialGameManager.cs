/*
 * Singleton component that, when initialized, creates a GameInfo labelled "InitialGameManager" and
 * exposes it for other code to read or replace.
 */
using UnityEngine;



using ProtoBuf;


using RentaBex.WelviNor.Allalor.Domain.Message;

using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Domain.Message;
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
