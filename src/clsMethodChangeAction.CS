namespace CyvoLix
{
	/// <summary>
	/// Summary description for clsMethodChangeAction.
	/// </summary>
	public class clsMethodChangeAction:clsMethod
	{
		public clsMethodChangeAction(string name, string desc, int idx, int nParamCount):base(name, desc, idx, nParamCount)
		{
		}
		private void setActionOwner(clsAction objAction, clsPropertyDesc[] actParamDescs)
		{
			clsPropActionIndexDesc param1= actParamDescs[0] as clsPropActionIndexDesc;
			clsPropActionIndexDesc param2= actParamDescs[1] as clsPropActionIndexDesc;
			param2.objOwner=param1.objOwner;
		}
		public override void OnInitParameter(clsAction objAction, int index, clsPropertyDesc[] actParamDescs)
		{
			if(index==0){setActionOwner(objAction, actParamDescs);}
		}
		public override void OnParameterSet(clsAction objAction, int index, clsPropertyDesc[] actParamDescs)
		{
			if(index==0){setActionOwner(objAction, actParamDescs);}
			if(owner!=null){
				owner.OnSetMethodParameter(this);
			}
  		}
		public override void OnHookAction(clsAction objAction, clsPropertyDesc[] actParamDescs)
		{
			setActionOwner(objAction, actParamDescs);
		}
	}
}
