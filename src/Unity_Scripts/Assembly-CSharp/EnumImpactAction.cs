public enum EnumImpactAction
{
	None,
	WorldPosition,
	Attach,
	FollowTarget,
	FollowEnemyAttackNEEDENEMYSCRIPT,
	AttachToPlayerNEEDENEMYSCRIPT,
	AttachToEnemyNEEDENEMYSCRIPT,
	FollowPlayerAttack = None,
	OnMe = None,
	GetHitPosition = None,
	Hit = None
}
