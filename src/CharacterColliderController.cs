/*
 * Raises CharacterGrounded when this collider starts touching an object whose name begins with
 * GameConsts.groundPrefix.
 */
using UnityEngine;

public class CharacterColliderController: MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name.StartsWith(GameConsts.groundPrefix))
		{
            BaseEventManager<GameEventName>.TriggerEvent(GameEventName.CharacterGrounded);
		}
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        
    }
}
