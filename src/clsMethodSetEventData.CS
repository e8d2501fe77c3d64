namespace CyvoLix
{
	/// <summary>
	/// Summary description for clsMethodSetEventData.
	/// </summary>
	public class clsMethodSetEventData:clsMethod
	{
		public clsMethodSetEventData(string name, string desc, int idx, int nParamCount):base(name, desc, idx, nParamCount)
		{
		}
		public override void OnInitParameter(clsAction objAction, int index, clsPropertyDesc[] actParamDescs)
		{
			if(index==0){
				clsPropEventDesc ev=(clsPropEventDesc)actParamDescs[0];
				ev.bWritableEvent=true;
				IPerformer p=ev.objProperty.owner;
				clsEventID objEvent=(clsEventID)ev.objProperty.getCoreValue();
				clsPerformer perf=new clsPerformer();
				int pageID, perfID;
				clsAppGlobals.ParsePerformerID(p,out pageID,out perfID);
				perf.PageID=pageID;
				perf.ControlID=perfID;
				objEvent.EventOwner=perf;
				clsPropEventDataDesc erd=(clsPropEventDataDesc)actParamDescs[1];
				erd.bWritableEvent=true;

				clsPropEventData erv=(clsPropEventData)erd.objProperty;
				erv.er=p.getEventByID(objEvent.EventID).getArgs();
				erd.BuildSelection();
			}
		}
		public override void OnParameterSet(clsAction objAction, int index, clsPropertyDesc[] actParamDescs)
		{
			if(index==0){OnInitParameter(objAction, 0, actParamDescs);}
			if(owner!=null){
				owner.OnSetMethodParameter(this);
			}
		}
		public override void OnHookAction(clsAction objAction, clsPropertyDesc[] actParamDescs)
		{
			OnInitParameter(objAction, 0, actParamDescs);
		}
	}
}
