/*
 * Tags a box collider with the item part it represents, and also runs in the editor.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[ExecuteInEditMode]
public class ItemColliderType : MonoBehaviour
{
	private ColType preType;
	public enum ColType
	{
        Front = 0,
        LeftSide = 1,
        RightSide = 2,
        Above = 3,
        RoadAbove = 4,
        Prop = 5,
        JumpCheck = 6
	};
	
	public ColType colType;
	public BoxCollider boxCollider;

}
