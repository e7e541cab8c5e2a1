/*
 * Wraps a multicast Del: CallBackAdd chains callbacks, DoInvoke runs them in the order added if
 * there are any, and Clear drops all of them.
 */
using UnityEngine;

[System.Serializable]
public class delegater{

	public delegate void Del();
	public Del del;

   public void CallBackAdd(delegater.Del action)
	{
		if(del == null)
		{
			del = action;
		}
		else
		{
		   del = del + action;
		}
	}

	public void DoInvoke()
	{
		if(del != null)
		{
              del();
		}
	}
    public void Clear()
    {
        del = null;
    }


}
