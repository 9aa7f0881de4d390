/*
 * Points the linked Npc's Target at the game manager's third-person character.
 */
using UnityEngine;
using UnityEngine.AI;
using Invector;

public class BodyParts : MonoBehaviour
{
    public CustomNpc Npc; 
    public void SetTarget()
    {
       Npc.Target= Npc.gameManager.ThirdPersonCharacter;
    }
    
}
