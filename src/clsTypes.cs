/*
 * Finds and instantiates plugin classes in loaded assemblies. A clsTypeAssembly wraps one
 * registered assembly and scans its public types for concrete classes that its subclass accepts,
 * keeping them in a growing array; MakeObject creates an instance of one of them. clsTypes keeps
 * an array of such records, adding an assembly only if no record already matches it, and builds
 * new records through the abstract CreateAssemblyRec so a subclass picks the wrapper type. The
 * IPerformer subclasses accept classes that implement an interface named IPerformer.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace CyvoLix
{
	//***********************************************************
	//clsTypeAssembly
	public abstract class clsTypeAssembly
	{
		public clsTypeAssembly() { }
		public clsTypeAssembly(clsAssemblyReg objReg)
		{
			setAssembly(objReg);
		}
		/// <summary>
		/// Null until setAssembly has run; the parameterless constructor leaves the record without
		/// an assembly.
		/// </summary>
		public Assembly theAssembly
		{
			get
			{
				if(objAssembly != null)
					return objAssembly.LoadedAssembly;
				else
					return null;
			}
		}
		//interface
		public int AssemblyID
		{
			// -1 marks a record with no assembly; clsTypes.MergeAssembly searches by ID only when
			// the ID is positive.
			get
			{
				if(objAssembly == null)
					return -1;
				else
					return objAssembly.AssemblyID;
			}
		}
		public clsAssemblyReg AssemblyReg
		{
			get { return objAssembly; }
		}
		public string Filename
		{
			get
			{
				if(objAssembly == null)
					return "";
				else
					return objAssembly.Filename;
			}
		}
		public override string ToString()
		{
			return Filename;
		}
		public int Count
		{
			get
			{
				if(EPTypes != null)
					return EPTypes.Length;
				else
					return 0;
			}
		}
		public clsType this[int index]
		{
			get
			{
				// Out-of-range indexes return null instead of throwing.
				if(EPTypes != null && index >= 0 && index < EPTypes.Length)
					return EPTypes[index];
				else
					return null;
			}
		}
		public abstract bool IsMyType(Type tp);
		public abstract string InterfaceName();

		/// <summary>
		/// Creation is tried three ways in turn: Activator on the stored Type, then the assembly's
		/// CreateInstance with the assembly-qualified name, then with the full name. Each failure
		/// message is appended to sErr. The text goes to clsToolList.dlgReport, when it is set,
		/// only if all three attempts yield null.
		/// </summary>
		public object MakeObject(int typeIndex)
		{
			object obj = null;
			if(EPTypes != null && typeIndex >= 0 && typeIndex < EPTypes.Length)
			{
				string sErr = "";
				try
				{
					obj = System.Activator.CreateInstance(EPTypes[typeIndex].MyType);
				}
				catch(Exception ex)
				{
					obj = null;
					sErr += Utils.ExceptionString(ex);
				}
				if(obj == null)
				{
					Assembly aFile = objAssembly.LoadedAssembly;
					try
					{
						obj = aFile.CreateInstance(EPTypes[typeIndex].MyType.AssemblyQualifiedName);
					}
					catch(Exception ex)
					{
						obj = null;
						sErr += ". 2nd try:" + Utils.ExceptionString(ex);
					}
					if(obj == null)
					{
						try
						{
							obj = aFile.CreateInstance(EPTypes[typeIndex].MyType.FullName);
						}
						catch(Exception ex)
						{
							obj = null;
							sErr += ". 3rd try:" + Utils.ExceptionString(ex);
						}
					}
				}
				if(obj == null && clsToolList.dlgReport != null)
				{
					clsToolList.dlgReport.AddFile(objAssembly.Filename, sErr);
				}
			}
			return obj;
		}

		/// <summary>
		/// add interfaces from new assembly
		/// </summary>
		/// <param name="objReg"></param>
		public void setAssembly(clsAssemblyReg objReg)
		{
			// Replaces any earlier type list before scanning, so the record reflects only the
			// latest assembly given to it.
			objAssembly = objReg;
			EPTypes = null;
			Assembly aFile;
			aFile = objAssembly.LoadedAssembly;
			Type[] tps = aFile.GetExportedTypes();
			int n, i;
			if(tps != null)
			{
				for(i = 0; i<tps.Length; i++)
				{
					try
					{
						// Only concrete classes pass, a class named EPForm is skipped, and the
						// subclass's IsMyType decides the rest; an exception from one type is
						// swallowed so the scan goes on.
						if(tps[i].IsClass &&
							tps[i].IsAbstract == false &&
							tps[i].Name.CompareTo("EPForm") != 0 &&
							IsMyType(tps[i]))
						{
							// The array grows by one element per match, copying the old entries;
							// an empty list is null rather than a zero-length array.
							if(EPTypes == null)
							{ 
								EPTypes = new clsType[1];
								n = 0;
							}
							else
							{
								n = EPTypes.Length;
								clsType[] tempArray = new clsType[n + 1];
								for(int j = 0; j < n; j++)
								{
									tempArray[j] = EPTypes[j];
								}
								EPTypes = tempArray;
							}
							EPTypes[n] = new clsType(tps[i]);
						}
					}
					catch
					{
					}
				}
			}
		}//end of set assembly

		/// <summary>
		/// add a new type
		/// </summary>
		/// <param name="tp"></param>
		/// <returns></returns>
		public bool CheckAddType(Type tp)
		{
			// Returns the IsMyType result even when the type is already listed; in that case n is
			// set to -1 and nothing is added, so a type appears at most once. Example: with two
			// listed types and a new match, n is 2, the array grows to three and the type lands at
			// index 2.
			bool bRet = IsMyType(tp);
			if(bRet)
			{
				int n, i;
				if(EPTypes == null)
				{
					n = 0;
					EPTypes = new clsType[1];
				}
				else
				{
					n = EPTypes.Length;
					for(i = 0; i < EPTypes.Length; i++)
					{
						if(tp.Equals(EPTypes[i].MyType))
						{ n = -1; break; }
					}
					if(n >= 0)
					{
						clsType[] tempArray = new clsType[n + 1];
						for(i = 0; i < n; i++)
						{
							tempArray[i] = EPTypes[i];
						}
						EPTypes = tempArray;
					}
				}
				if(n >= 0)
				{
					//add type
					EPTypes[n] = new clsType(tp);
				}
			}
			return bRet;
		}//end of add type

		protected clsAssemblyReg objAssembly = null;
		protected clsType[] EPTypes = null;
	}//end type interface assembly

	//***********************************************************
	//clsIPerformerAssembly
	public class clsIPerformerAssembly:clsTypeAssembly
	{
		public clsIPerformerAssembly() { }
		public clsIPerformerAssembly(clsAssemblyReg objReg):base(objReg) { }
		public override string InterfaceName() { return "IPerformer"; }
		public override bool IsMyType(Type tp)
		{
			// Matches by interface name through GetInterface, not by a Type reference.
			return tp.GetInterface("IPerformer") != null;
		}
	}//end type IPerformer interface assembly

	//*******************************************
	//clsTypes
	public abstract class clsTypes
	{
		/// <summary>
		/// Null when empty; every add or remove builds a new array of the exact size.
		/// </summary>
		public clsTypeAssembly[] assemblies = null;
		public clsTypes() {}
		public abstract string InterfaceName();
		public abstract bool IsMyType(Type tp);

		public object MakeObject(int assemblyIndex, int typeIndex)
		{
			object obj = null;
			if(assemblies != null && assemblyIndex >= 0 && assemblyIndex < assemblies.Length)
			{
				obj = assemblies[assemblyIndex].MakeObject(typeIndex);
			}
			return obj;
		}//end of make object

		/// <summary>
		/// merge in a collection of loaded assemblies
		/// </summary>
		/// <param name="objAssemblies"></param>
		public void MergeAssemblies(clsTypeAssembly[] objAssemblies)
		{
			for(int i = 0; i < objAssemblies.Length; i++)
			{
				MergeAssembly(objAssemblies[i]);
			}
		}//end of merge

		/// <summary>
		/// merge in one assembly
		/// </summary>
		/// <param name="objAssembly"></param>
		public void MergeAssembly(clsTypeAssembly objAssembly)
		{
			// Lookup is by ID first, only when the ID is positive, then by file name; a match by
			// either keeps the existing record and drops the incoming one.
			int n = -1;
			if(objAssembly.AssemblyID > 0)
			{
				n = FindIndexByID(objAssembly.AssemblyID);
			}
			if(n < 0)
			{
				n = FindIndexByName(objAssembly.Filename);
			}
			if(n < 0)
			{
				if(assemblies == null)
				{
					assemblies = new clsTypeAssembly[1];
					n = 0;
				}
				else
				{
					n = assemblies.Length;
					clsTypeAssembly[] tempArray = new clsTypeAssembly[n + 1];
					for (int i = 0; i < n; i++)
					{
						tempArray[i] = assemblies[i];
					}
					assemblies = tempArray;
				}
				assemblies[n] = objAssembly;
			}
		}//end of merge assembly
		//interface
		public int FindIndexByName(string sFile)
		{
			// Returns the index of the first record whose Filename equals sFile, or -1 when none
			// does.
			int n = -1;
			if(assemblies != null)
			{
				for(int i = 0; i < assemblies.Length; i++)
				{
					if(sFile.CompareTo(assemblies[i].Filename) == 0)
					{
						n = i;
						break;
					}
				}
			}
			return n;
		}//end of find by name

		public void RemoveAssembly(int AssemblyID)
		{
			int n = FindIndexByID(AssemblyID);
			if(n >= 0)
			{
				int nLen = Count;
				// Removing the last record sets the array back to null, keeping the rule that an
				// empty list is null.
				if(nLen == 1) { assemblies = null; return; }
				nLen-= 1;
				clsTypeAssembly[] tempArray = new clsTypeAssembly[nLen];
				int k = 0;
				for(int i = 0; i < Count; i++)
				{
					if(i != n)
					{
						tempArray[k] = assemblies[i];
						k++;
					}
				}
				assemblies = tempArray;
			}
		}
		public void AddAssemblies(clsAssemblyReg[] fileRegs)
		{
			for(int i = 0; i < fileRegs.Length; i++)
			{
				AddAssembly(fileRegs[i]);
			}
		}//end of AddAssemblies
		public clsTypeAssembly AddAssembly(clsAssemblyReg fileReg)
		{
			// Unlike MergeAssembly, only the ID is checked; when a record already has this ID it
			// is returned as is and no new record is built.
			int indexFile = FindIndexByID(fileReg.AssemblyID);
			if(indexFile < 0)
			{
				clsTypeAssembly objRec = CreateAssemblyRec(fileReg);
				if(assemblies == null)
				{
					assemblies = new clsTypeAssembly[1];
					indexFile = 0; 
				}
				else
				{
					indexFile = assemblies.Length;
					clsTypeAssembly[] tempArray = new clsTypeAssembly[indexFile + 1];
					for(int i = 0; i < indexFile; i++)
					{
						tempArray[i] = assemblies[i];
					}
					assemblies = tempArray;
				}
				assemblies[indexFile] = objRec;
			}
			return assemblies[indexFile];
		}

		public abstract clsTypeAssembly CreateAssemblyRec(clsAssemblyReg fileReg);

		///<summary>
		///number of interfaces
		///</summary>
		///
		public int Count
		{
			get
			{
				if(assemblies != null) return assemblies.Length; else return 0;
			}
		}
		///<summary>indexer
		///
		///</summary>
		///
		public clsTypeAssembly this[int index]
		{
			get
			{
				if(assemblies != null && index >= 0 && index < assemblies.Length)
					return assemblies[index];
				else
					return null;
			}
		}//end of indexer
		/// <summary>
		/// Returns one more than the highest ID held, or 1 when empty; for example, IDs 2 and 5
		/// give 6. Gaps left by removals are not reused.
		/// </summary>
		public int GetNewID()
		{
			int nLen = Count;
			int n = 0;
			for(int i = 0; i < nLen; i++)
			{
				if(assemblies[i].AssemblyID >= n) n = assemblies[i].AssemblyID;
			}
			return n + 1;
		}
		public int FindIndexByID(int ID)
		{
			int nRet = -1;
			if(assemblies != null)
			{
				for(int i = 0; i < assemblies.Length; i++)
				{
					if(assemblies[i].AssemblyID == ID)
					{
						nRet = i;
						break;
					}
				}
			}
			return nRet;
		}
		public override string ToString()
		{
			return InterfaceName();
		}
		public virtual bool ShowManageDialog(Form frmOwner)
		{
			dlgtypeMan myForm = new dlgtypeMan();
			bool ret = myForm.Start(this, frmOwner);
			return ret;
		}
		public virtual DialogResult ShowAddDialog(Form frmOwner)
		{
			dlgAddTypes myForm = new dlgAddTypes();
			DialogResult ret = myForm.Start(this, frmOwner);
			return ret;
		}//end of AddDialog
		public virtual bool ShowDelDialog(Form frmOwner, clsTypeAssembly assemblyFile)
		{
			bool bRet = false;
			dlgDelType myForm = new dlgDelType();
			myForm.LoadData(assemblyFile);
			// The record is removed only after the dialog returns OK, and bRet is then true even
			// if no record had the ID.
			if(clsAppGlobals.ShowModule(myForm, frmOwner) == DialogResult.OK)
			{
				bRet = true;
				int k = 0;
				int indexFile = FindIndexByID(assemblyFile.AssemblyID);
				if(indexFile >= 0)
				{
					int nLen = assemblies.Length;
					clsTypeAssembly[] tempArray = new clsTypeAssembly[nLen - 1];
					for(int i = 0; i < assemblies.Length; i++)
					{
						if(i != indexFile)
						{
							tempArray[k] = assemblies[i];
							k++;
						}
					}
					assemblies = tempArray;
				}
			}
			return bRet;
		}//end of DelDialog
		public virtual bool ShowDelDialog(Form frmOwner, int n)
		{
			bool bRet = false;
			if(assemblies != null && n >= 0 && n < assemblies.Length)
			{
				bRet = ShowDelDialog(frmOwner, assemblies[n]);
			}
			return bRet;
		}//end of DelDialog
		/// <summary>
		/// create new assembly record and add type to list
		/// </summary>
		public bool CheckAddType(Type tp, clsAssemblyReg objReg)
		{
			// When IsMyType rejects the type, returns false and leaves the list unchanged. When a
			// record with the same ID or file name exists, returns true without passing the type
			// to that record. Otherwise a new record is appended and the type is added to it, and
			// a false result there raises ExceptionExtTypeNotFound.
			bool bRet = IsMyType(tp);
			if(bRet)
			{
				bRet = false;
				int indexFile = FindIndexByID(objReg.AssemblyID);
				if(indexFile < 0)
					indexFile = FindIndexByName(objReg.Filename);
				if(indexFile >= 0)
				{
					bRet = true;
				}
				else
				{
					int i;
					clsTypeAssembly objRec = CreateAssemblyRec(objReg);
					if(assemblies == null)
					{
						indexFile = 0;
						assemblies = new clsTypeAssembly[1];
					}
					else
					{
						indexFile = assemblies.Length;
						clsTypeAssembly[] tempArray = new clsTypeAssembly[indexFile + 1];
						for(i = 0; i < indexFile; i++)
						{
							tempArray[i] = assemblies[i];
						}
						assemblies = tempArray;
					}
					//create new assembly interface
					assemblies[indexFile] = objRec;
					//add new type
					bRet = assemblies[indexFile].CheckAddType(tp);
					if(!bRet)
					{
						throw new ExceptionExtTypeNotFound("Type mismatch:" + tp.FullName + ":" + objReg.Filename);
 					}
				}
			}
			return bRet;
		}//end of add type
	}//end of class clsTypes

	//***********************************************************
	//clsIPerformerTypes
	public class clsIPerformerTypes:clsTypes
	{
		public clsIPerformerTypes() { }
		public override string InterfaceName() { return "IPerformer"; }
		public override bool IsMyType(Type tp)
		{
			return tp.GetInterface("IPerformer") != null;
		}
		/// <summary>
		/// Passing the registration to the constructor runs setAssembly, so the returned record
		/// already lists the assembly's matching types.
		/// </summary>
		public override clsTypeAssembly CreateAssemblyRec(clsAssemblyReg fileReg)
		{
			clsIPerformerAssembly ass = new clsIPerformerAssembly(fileReg);
			return ass;
		}
	}//end type IPerformer
}//end of namespace
