/*
 * Subclass of GameObjectBlock that adds no members and behaves exactly like its base.
 */
using UnityEngine;

public class GameObjectBedBlock : GameObjectBlock
{
}
