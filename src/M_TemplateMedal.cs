/*
 * Medal that counts UNDEFINED events carrying a non-null "data" value and calls Earn once that
 * count reaches the objective; Init subscribes it and Reset zeroes the count.
 */
using UnityEngine;


public class M_TemplateMedal : Medal
{
	private int objective;
	private int counter;


	public M_TemplateMedal(int objective) : this("default name", objective)
	{
	}

	public M_TemplateMedal(string name, int objective) : base(name)
	{
		Config(objective);
	}

	public override void Init()
	{
		EventManager.Instance.Listen(EventType.UNDEFINED, OnEvent);
	}

	public void Config(int objective)
	{
		this.objective = objective;
	}

	public override void Reset()
	{
		counter = 0;
	}

	public void OnEvent(TrackingEvent evt)
	{
		object data = evt.GetData<object>("data");
		if(data != null)
		{
			counter++;
			// With objective 3, the third such event calls Earn.
			if(counter >= objective)
			{
				Earn();
			}
		}
	}

}
