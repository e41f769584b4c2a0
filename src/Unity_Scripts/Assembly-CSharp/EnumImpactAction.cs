/// <summary>
/// The last five names are aliases of None (0), leaving six distinct values, 0 to 5.
/// </summary>
public enum EnumImpactAction
{
	None,
	Attach,
	FollowTarget,
	FollowEnemyAttackNEEDENEMYSCRIPT,
	AttachToPlayerNEEDENEMYSCRIPT,
	AttachToEnemyNEEDENEMYSCRIPT,
	FollowPlayerAttack = None,
	WorldPosition = None,
	OnMe = None,
	GetHitPosition = None,
	Hit = None
}
