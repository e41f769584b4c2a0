public enum EnumImpactAction
{
	None,
	WorldPosition,
	OnMe,
	Attach,
	FollowTarget,
	FollowPlayerAttack,
	FollowEnemyAttackNEEDENEMYSCRIPT,
	AttachToPlayerNEEDENEMYSCRIPT,
	AttachToEnemyNEEDENEMYSCRIPT,
	GetHitPosition,
	Hit
}
