/*
 * An obstacle whose per-frame update does nothing; setup defers to ObstacleBase.
 */
using UnityEngine;


public class FallDownObs : ObstacleBase {

    public override void InitData(int id)
    {
        base.InitData(id);
    }

    public override void OnUpdate(float deltaTime)
    {
		
    }
    
}
