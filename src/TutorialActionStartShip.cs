/*
 * Tutorial step that starts the port's ship or the board's vehicle, then waits until that vehicle
 * returns. Begin finds the entity chosen by DeskType, triggers it and subscribes Complete to the
 * vehicle's return event. It completes at once when the entity is missing, there is no vehicle, or
 * the vehicle is already available. End removes the subscription.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Tutorial;
using UnityEngine;
using UnityEngine.Events;

public class TutorialActionStartShip : TutorialAction
{
    public enum Kind : int
    {
        Port = 0,
        Board = 1,
    }

    public const string Name = "Misc/StartVehicle";
    
    public Kind DeskType;
    /// <summary>
    /// Passed only on the Board path.
    /// </summary>
    public Item[] Rewards;
    Vehicle subscribedVehicle;
    
    protected override void Begin()
    {
        // Cleared first so a missing entity or vehicle leads to immediate completion.
        subscribedVehicle = null;

        switch (DeskType)
        {
            case Kind.Port:
                EntityPort entityPort = Player.Current.Entities.GetEntity<EntityPort>();
                if (entityPort == null)
                {
                    Debug.Log("Port is not found!");
                }
                else
                {
                    entityPort.ForceStart();
                    subscribedVehicle = entityPort.Ship;
                } 
                break;
            case Kind.Board:
                
                EntityBoard entityDesk = Player.Current.Entities.GetEntity<EntityBoard>();
                if (entityDesk == null)
                {
                    Debug.Log("Board is not found!");

                }
                else
                {
                    entityDesk.PlayFirstApperance(Rewards);
                    subscribedVehicle = entityDesk.Vehicle;
                }  
                break;
        }
        
        if (subscribedVehicle != null)
        {
            // An unavailable vehicle is out, so the step waits for OnReturnEvent.
            if (!subscribedVehicle.Available)
            {
                subscribedVehicle.OnReturnEvent += Complete;
            }
            else
            {
                Complete();
            }
        }
        else
        {
            Complete();
        }
        
    }
    
    protected override void End()
    {
        // Steps that completed without subscribing have nothing to remove.
        if (subscribedVehicle == null) return;
        subscribedVehicle.OnReturnEvent -= Complete;
        subscribedVehicle = null;
    }
}
