/// <summary>
/// The stages a transporter goes through in a battle: created, waiting at sea for the attack,
/// sailing to the beach, landed, and sunk.
/// </summary>
public enum LogicalTransporterStatus
{
    Init,
    AttackReady,
    Landing,
    Landed,
    Dead,
}
