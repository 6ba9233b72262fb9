/*
 * A hotfix-marked flow node whose Start and Update do nothing.
 */
using XLua;

[Hotfix]
    public class FlowTime : FlowBase
    {
        void Start ()
        {
        
        }
	
        void Update ()
        {
	    
        }
    }
