namespace NORLANIA.Troubleshooter.Troubleshooters;

public partial class OsInformationTroubleshooter : SimpleResultTroubleShooter
{
}
