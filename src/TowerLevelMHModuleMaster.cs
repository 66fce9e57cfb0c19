using Jalbelio.Tower;

/// <summary>
/// Class to manage the life cycle of TowerManager
/// </summary>
[System.Serializable]
public class TowerLevelMHModuleMaster : MHModule
{
    public TowerManagerOffice towerManager { get; private set; }

    /// <summary>
    /// A new TowerManagerOffice is created on every AtStartApp. Before that, towerManager is null.
    /// </summary>
    public override void AtStartApp()
    {
        towerManager = new TowerManagerOffice();
    }
}
