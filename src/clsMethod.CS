using System;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for clsMethod.
	/// </summary>
	public class clsMethod
	{
		protected	string		sMethodDesc;
		protected	string[]	ParamNames;
		protected	string[]	ParamDescs;

		// protected members
		protected	int			nIndex=0;
		protected	string		sMethodName="";
		protected	int			count=0;	// number of parameters
		protected	clsPropertyDesc[]	parameters=null;

		public IPerformer owner=null;

		public clsMethod(string name, string desc, int idx, int nParamCount)
		{
			nIndex=idx;
			count=nParamCount;
			sMethodName=name; 
			sMethodDesc=desc; 
			ParamNames=new string[nParamCount];
			ParamDescs=new string[nParamCount];
			parameters=new clsPropertyDesc[nParamCount];
		}
		public virtual void DefineParameter(int index, string name, string desc, clsPropertyDesc propDesc)
		{
			setParamDesc(index, name, desc);
			setParameterType(index, propDesc);
		}

		public void SetDescription(string name, string desc)
		{
			sMethodName=name;
			sMethodDesc=desc;
		}

		public virtual void setParameterType(int index, clsPropertyDesc o)
		{
			if(index>=0 && index<count){
				if(parameters==null){ parameters=new clsPropertyDesc[count]; }
				if(parameters.Length<count){ parameters=new clsPropertyDesc[count]; }
				parameters[index]=o;
			}
		}

		public clsPropertyDesc getParameterType(int index)
		{
			return parameters[index];
		}
		public virtual void setParameterValue(int index, object o)
		{
			if(index>=0 && index<count){
				parameters[index].objProperty.setProperty(o);
			}
		}
		public virtual object getParameterValue(int index)
		{
			if(index>=0 && index<count){
				return parameters[index].objProperty.getValue();
			}
			return null;
		}

		public void setParamDesc(int i, string name, string desc)
		{
			if(i>=0 && i<count){
				ParamNames[i]=name;
				ParamDescs[i]=desc;
			}
		}

		#region Public Properties
		public int Index
		{
			get { return nIndex; }
		}
		public int ParamCount
		{
			get { return count; }
		}
		public string MethodName
		{
			get { return sMethodName; }
		}
		public string MethodDesc
		{
			get { return sMethodDesc; }
		}
		public string GetParameterName(int index)
		{
			if(ParamNames!=null && index>=0 && index<ParamNames.Length){
				IUIResource owner1=owner as IUIResource;
				if(owner1!=null){
				IUIText[] uitxt=owner1.GetUITexts();
				if(uitxt.Length>7){
					clsUIMethodParam param=uitxt[7] as clsUIMethodParam;
				}
				}
				return ParamNames[index];
			}
			return "";
		}
		public string GetParameterDesc(int index)
		{
			if(ParamDescs!=null && index>=0 && index<ParamDescs.Length){
				return ParamDescs[index];
			}
			return "";
		}
		#endregion Public Properties

		public virtual void OnInitParameter(clsAction objAction, int index, clsPropertyDesc[] actParamDescs)
		{
		}
		public virtual void OnParameterSet(clsAction objAction, int index, clsPropertyDesc[] actParamDescs)
		{
		}
		public virtual void OnHookAction(clsAction objAction, clsPropertyDesc[] actParamDescs)
		{
		}
	}
}
