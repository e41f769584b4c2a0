/*
 * Asset, creatable from Unity's Create menu, storing a serialized EnemyNode array.
 */
using UnityEngine;

[CreateAssetMenu]
public class GroupData : ScriptableObject
{
    public EnemyNode[] enemyNode;
}
