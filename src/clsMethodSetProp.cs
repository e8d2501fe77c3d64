/*
 * Prepares the two action parameters of a "set property" method: slot 0 names which property of
 * the action's performer to set, and slot 1 holds the value to assign. OnHookAction ties slot 0 to
 * its owning performer. If the stored property is missing or read-only at runtime, it moves the
 * choice to the first writable property. OnInitParameter and OnParameterSet rebuild slot 1 from
 * the chosen property's descriptor. Both leave objAction.methodParams[1] pointing at
 * actParamDescs[1].objProperty.
 */
using System;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for clsMethodSetProp.
	/// </summary>
	public class clsMethodSetProp:clsMethod
	{
		public clsMethodSetProp(string name, string desc, int idx, int nParamCount):base(name, desc, idx, nParamCount)
		{
		}
		public override void OnInitParameter(clsAction objAction, int index, clsPropertyDesc[] actParamDescs)
		{
			if(index==0){
				IPerformer ObjPerformer=(IPerformer)clsAppGlobals.RequestFindPerformer(objAction.nPageID, objAction.nPerformerID, true, false);
				if(ObjPerformer==null){throw new Exception("Performer not found:"+objAction.nPageID.ToString() +","+objAction.nPerformerID.ToString() );}
				// If slot 0 does not hold a performer-property parameter, a fresh one is installed
				// so the steps below have something to fill.
				clsPropPerformerProp objProp=objAction.methodParams[0] as clsPropPerformerProp;
				if(objProp==null){
					objProp=new clsPropPerformerProp();
					objAction.methodParams[0]=objProp;
				}
				clsPerformerProp obj=objProp.getValue() as clsPerformerProp;

				clsPropertyDesc propDesc=ObjPerformer.GetDescObject(obj.PropertyID);
				// An unresolved property ID falls back to the first property not read-only at
				// runtime; for example, with properties 0 and 1 read-only and 2 writable,
				// PropertyID becomes 2 and the page and performer IDs are rewritten to this
				// action's.
				if(propDesc==null){
					int count=ObjPerformer.Count;
					for(int i=0; i<count; i++)
					{
						clsPropertyDesc tmpPropDesc=ObjPerformer.GetDescObject(i);
						if(!tmpPropDesc.bRuntimeReadOnly)
						{
							obj.PageID=objAction.nPageID;
							obj.PerformerID=objAction.nPerformerID;
							obj.PropertyID=i;
							propDesc=tmpPropDesc;
							break;
						}
					}
				}
				if(propDesc!=null)
				{
				// The value is replaced on a clone so the performer's own descriptor stays
				// unchanged.
				clsPropertyDesc oldPropDesc=propDesc.Clone2();

				// An existing value is kept only if it fits: its type matches or derives from the
				// property's, it is an event-data or performer-property reference, or its core
				// value matches the property's core type and is copied into the clone.
				if(actParamDescs[1].objProperty!=null){
					Type type1, type2;
					type1=actParamDescs[1].objProperty.GetType();
					type2=oldPropDesc.objProperty.GetType();
					if(type1.Equals(type2) || type1.IsSubclassOf(type2)){
						oldPropDesc.objProperty=actParamDescs[1].objProperty;
					}
					else if(type1.Equals(typeof(clsPropEventData))||type1.IsSubclassOf(typeof(clsPropEventData))){
						oldPropDesc.objProperty=actParamDescs[1].objProperty;
					}
					else if(type1.Equals(typeof(clsPropPerformerProp))||type1.IsSubclassOf(typeof(clsPropPerformerProp))){
						oldPropDesc.objProperty=actParamDescs[1].objProperty;
					}
					else{
						object tmpObj=actParamDescs[1].objProperty.getCoreValue();
						object oldCore=oldPropDesc.objProperty.getCoreValue();
						if(tmpObj!=null && oldCore!=null){
							type2=oldCore.GetType();
							type1=tmpObj.GetType();
							if(type1.Equals(type2) || type1.IsSubclassOf(type2)){
								oldPropDesc.objProperty.setTypeAndValue(tmpObj);
							}
						}
					}
				}
				actParamDescs[1]=oldPropDesc;
				objAction.methodParams[1]=actParamDescs[1].objProperty;

				}
				else{clsAppGlobals.MsgBox("This performer's properties cannot be set at runtime.");}
			}
		}
		public override void OnParameterSet(clsAction objAction, int index, clsPropertyDesc[] actParamDescs)
		{
			if(index==0){
				IPerformer ObjPerformer=(IPerformer)clsAppGlobals.RequestFindPerformer(objAction.nPageID,objAction.nPerformerID,true,false);
				clsPerformerProp	obj=((clsPropPerformerProp)(objAction.methodParams[0])).getValue() as clsPerformerProp;
				// Cleared first so the fallback below runs whenever no indexer value descriptor is
				// produced.
				actParamDescs[1]=null;
				if(obj.AdditionalID!=null){
					IPropertyIndexer idx=ObjPerformer.GetDescObject(obj.PropertyID).objProperty as IPropertyIndexer;
					if(idx!=null){
						actParamDescs[1]=idx.CreateValueDescObject(obj.AdditionalID);
					}
				}
				if(actParamDescs[1]==null){
					actParamDescs[1]=ObjPerformer[obj.PropertyID].Clone2();
				}
				// The cloned descriptor is made editable so a value can be entered for the action.
				actParamDescs[1].bReadOnly=false;
				objAction.methodParams[1]=actParamDescs[1].objProperty;
			}
		}
		public override void OnHookAction(clsAction objAction, clsPropertyDesc[] actParamDescs)
		{
			clsPropertyDesc propDesc=null;
			clsPropPerformerProp param0prop=objAction.methodParams[0] as clsPropPerformerProp;
			if(param0prop!=null){
				param0prop.Owner=clsAppGlobals.RequestFindPerformer(objAction.nPageID, objAction.nPerformerID, true, false);
				if(param0prop.Owner!=null){
					((clsPropPerformerPropDesc)actParamDescs[0]).bRestrictToOwner=true;
					clsPerformerProp obj=param0prop.getValue() as clsPerformerProp;
					IProperties objOwner=param0prop.Owner as IProperties;
					bool parent_is_ok=false;
					if(obj!=null){
						obj.PageID=(int)(param0prop.Owner.ParentID);
						obj.PerformerID=(int)(param0prop.Owner.ID);
						propDesc=objOwner[obj.PropertyID];
						if(propDesc!=null && !propDesc.RunTimeReadOnly())parent_is_ok=true;
					}
					else{
						obj=new clsPerformerProp();
					}
						
					// If no runtime-writable property exists, PropertyID keeps its earlier value.
					if(!parent_is_ok){
						obj.PageID=(int)(param0prop.Owner.ParentID);
						obj.PerformerID=(int)(param0prop.Owner.ID);
						for(int i=0;i<objOwner.Count;i++){
							if(!objOwner[i].RunTimeReadOnly()){
								obj.PropertyID=i;
								break;
							}
						}
						param0prop.setTypeAndValue(obj);
					}
				}
			}
		}
	}
}
