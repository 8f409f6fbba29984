/*
 * Plays the add1 or add2 Animator state from its start when started with 1 or 2; any other value
 * plays nothing.
 */
using UnityEngine;


public class AddArrowPop : DCObject
{
       public override void Startup(object arg)
       {
        base.Startup();

        int type = (int)arg;
        
        if(type == 1)
        {
            GetComponent<Animator>().Play("add1", 0, 0);
        }
        else if(type == 2)
        {
            GetComponent<Animator>().Play("add2", 0, 0);            
        }
    }
}
