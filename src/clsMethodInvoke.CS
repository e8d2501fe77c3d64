namespace CyvoLix
{
	/// <summary>
	/// Summary description for clsMethodInvoke.
	/// </summary>
	public class clsMethodInvoke:clsMethod
	{
		public clsMethodInvoke(string name, string desc, int idx, int nParamCount):base(name, desc, idx, nParamCount)
		{
		}
		public override void OnInitParameter(clsAction objAction, int index, clsPropertyDesc[] actParamDescs)
		{
			OnParameterSet(objAction, index, actParamDescs);
		}
		public override void OnParameterSet(clsAction objAction, int index, clsPropertyDesc[] actParamDescs)
		{
			if(index==0){
				clsAppGlobals.RequestFindPerformer.Invoke(objAction.nPageID, objAction.nPerformerID, true, false);
				((clsPropPerformer)(objAction.methodParams[0])).getValue();
				((clsPropActions)actParamDescs[1].objProperty).objOwner=((clsPropPerformer)(objAction.methodParams[0])).Performer;
				objAction.methodParams[1]=actParamDescs[1].objProperty;
			}
		}
		public override void OnHookAction(clsAction objAction, clsPropertyDesc[] actParamDescs)
		{
			clsPerformer ObjPerformer=((clsPropPerformer)(objAction.methodParams[0])).getValue() as clsPerformer;
			ObjPerformer.PageID=objAction.nPageID;
			ObjPerformer.ControlID=objAction.nPerformerID;
		}
	}
}
