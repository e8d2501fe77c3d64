namespace CyvoLix
{
	/// <summary>
	/// Summary description for clsMethodDisableAction.
	/// </summary>
	public class clsMethodDisableAction:clsMethod
	{
		public clsMethodDisableAction(string name, string desc, int idx, int nParamCount):base(name, desc, idx, nParamCount)
		{
		}
		public override void OnInitParameter(clsAction objAction, int index, clsPropertyDesc[] actParamDescs)
		{
			if(index==0){
				clsPerformer performer=actParamDescs[0].objProperty.getValue() as clsPerformer;
				clsPropEvent objProp=actParamDescs[1].objProperty as clsPropEvent;
				clsEventID ev=objProp.getValue() as clsEventID;
				ev.EventOwner=performer;
				objAction.methodParams[1].setProperty(ev);
			}
		}
	}
}
