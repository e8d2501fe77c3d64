using System;
using System.Drawing;
using System.IO;

namespace CyvoLix.Tests
{
	/// <summary>
	/// The visual performers' sample, made through the project's own API. Page1 holds a status
	/// group box (ID 5) that every event writes its name into, a toolbar (6) with two buttons
	/// whose images come from files, a hot-spot (11) inside the group box, a menu (7: File with
	/// Open, Save picture and Print, and Help) as its main menu, a second menu (8) as its context menu
	/// and the tray icon's menu, a tray icon (9), two group boxes to drag one onto the other (30
	/// onto 31), a page whose press, release and click are shown, and drawings of every kind on the page.
	/// </summary>
	public class VisualProject
	{
		public const int BoxID = 5;
		public const int ToolbarID = 6;
		public const int MenuID = 7;
		public const int ContextID = 8;
		public const int TrayID = 9;
		public const int HotspotID = 11;
		public const int DragID = 30;
		public const int DropID = 31;
		public const int ItemFile = 20;
		public const int ItemOpen = 21;
		public const int ItemPicture = 22;
		public const int ItemHelp = 23;
		public const int ItemHello = 24;
		public const int ItemPrint = 25;
		public const int ID_BoxText = 7;
		public const int IDM_BoxSetProp = 1;
		public const int IDE_ItemClick = 100;
		public const int IDE_ItemPopup = 101;
		public const int IDE_ItemSelect = 102;
		public const int IDE_HotspotClick = 102;
		public const int IDE_BoxMouseDown = 0;
		public const int IDE_BoxDragDrop = 106;
		public const int IDE_BoxDropMe = 107;
		public const int IDE_PageMouseDown = 0;
		public const int IDE_PageMouseUp = 2;
		public const int IDM_PageSaveToBmp = 29;
		public const int IDM_PageDrawCircle = 3;
		public const int IDM_PagePrint = 13;

		public LibItemData lib;
		public EPForm page;
		public clsMenuPerformer menu;
		public clsEPToolbar toolbar;
		public string sFolder;

		public VisualProject(string folder)
		{
			sFolder = folder;
			Directory.CreateDirectory(folder);
			lib = new LibItemData();
			lib.ItemType = LibItemData.ITEMTYPE_PAGE;
			lib.ItemID = 1;
			page = lib.CreatePage();
			SampleProject.Place(page, 60, 60, 560, 400);
			((IProperties)page).setProperty(EPForm.ID_Text, null, "Visual performers");
			clsGroupBox box = Add(new clsGroupBox(), BoxID, "Status");
			SampleProject.Place(box, 20, 60, 250, 150);
			((IProperties)box).setProperty(ID_BoxText, null, "Start");
			page.Controls.Add(box);
		}

		public T Add<T>(T p, int id, string name) where T : IPerformer
		{
			p.ID = id;
			p.ParentID = page.ID;
			p.InstanceName = name;
			p.setProperty(0, null, name);
			return p;
		}

		/// <summary>
		/// A picture file of one color with a letter on it.
		/// </summary>
		public string Picture(string name, Color c, int size)
		{
			string file = Path.Combine(sFolder, name);
			using(Bitmap bmp = new Bitmap(size, size))
			{
				using(Graphics g = Graphics.FromImage(bmp))
				{
					g.Clear(c);
					g.DrawString(name.Substring(0, 1), new Font("Arial", size / 2), Brushes.White, 2, 2);
				}
				bmp.Save(file, System.Drawing.Imaging.ImageFormat.Png);
			}
			return file;
		}

		/// <summary>
		/// An action of method nMethod of p with the method's default parameters, the first ones
		/// given by values.
		/// </summary>
		public int Act(IPerformer p, int nMethod, string name, params object[] values)
		{
			clsAction act = Action(p, page.ID, nMethod, values);
			act.sName = name;
			lib.SaveAction(act);
			return act.nID;
		}

		/// <summary>
		/// An action of method nMethod of p, on page pageID, with the method's default parameters,
		/// the first ones given by values.
		/// </summary>
		public static clsAction Action(IPerformer p, int pageID, int nMethod, params object[] values)
		{
			clsMethod m = p.getMethod(nMethod);
			clsAction act = new clsAction();
			act.nPageID = pageID;
			act.nPerformerID = p is EPForm ? 0 : p.ID;
			act.nMethodID = nMethod;
			for(int i = 0; i < m.ParamCount; i++)
			{
				clsProperty v = m.getParameterType(i).objProperty.Clone2();
				if(i < values.Length)
					v.setProperty(values[i]);
				act.addParam(v);
			}
			return act;
		}

		/// <summary>
		/// Sets the text of the status box, or of another group box.
		/// </summary>
		public int SetText(string text, int box = BoxID)
		{
			clsAction act = new clsAction();
			act.sName = "Set" + text;
			act.nPageID = page.ID;
			act.nPerformerID = box;
			act.nMethodID = IDM_BoxSetProp;
			clsPropPerformerProp target = new clsPropPerformerProp();
			clsPerformerProp pp = (clsPerformerProp)target.getValue();
			pp.PageID = page.ID;
			pp.PerformerID = box;
			pp.PropertyID = ID_BoxText;
			act.addParam(target);
			act.addParam(new clsProperty(text));
			lib.SaveAction(act);
			return act.nID;
		}

		/// <summary>
		/// A task of the given actions, run by event nEvent of performer nPerformer.
		/// </summary>
		public void On(int nPerformer, int nEvent, params int[] actions)
		{
			int task = lib.CreateTask(1, lib.ItemID, "On" + nPerformer + "_" + nEvent);
			for(int i = 0; i < actions.Length; i++)
				lib.AddAction2task(task, actions[i], false, false);
			lib.SaveEventHandler(page.ID, nPerformer, nEvent, task, 0);
		}

		public static clsPerformer Ref(int pageID, int id)
		{
			clsPerformer p = new clsPerformer();
			p.PageID = pageID;
			p.ControlID = id;
			return p;
		}

		/// <summary>
		/// A menu performer with items made the way dlgPropMenu makes them.
		/// </summary>
		public clsMenuPerformer Menu(int id, string name, clsEPMenuItem[] items)
		{
			clsMenuPerformer m = Add(new clsMenuPerformer(), id, name);
			for(int i = 0; i < items.Length; i++)
				items[i].SetItemParent(m);
			((IProperties)m).setProperty(1, null, items);
			page.AddChildPerformer(m);
			return m;
		}

		public clsEPMenuItem Item(int id, string caption, params clsEPMenuItem[] subs)
		{
			clsEPMenuItem item = new clsEPMenuItem(id, page.ID, null);
			item.Caption = caption;
			item.SetName(caption);
			for(int i = 0; i < subs.Length; i++)
			{
				subs[i].SetItemParent(item);
				item.AddSubItem(subs[i]);
			}
			return item;
		}

		public string Save(string name)
		{
			string file = Path.Combine(sFolder, name);
			clsProjectFile.Save(lib, file);
			return file;
		}

		/// <summary>
		/// The whole sample: every visual performer on one page.
		/// </summary>
		public static string Make(string folder)
		{
			VisualProject v = new VisualProject(folder);
			EPForm page = v.page;

			// menus: File (Open, Save picture), Help as the main menu; Hello as the context menu
			clsEPMenuItem open = v.Item(ItemOpen, "Open");
			clsEPMenuItem pic = v.Item(ItemPicture, "Save picture");
			clsEPMenuItem print = v.Item(ItemPrint, "Print");
			clsEPMenuItem file = v.Item(ItemFile, "File", open, pic, print);
			clsEPMenuItem help = v.Item(ItemHelp, "Help");
			v.menu = v.Menu(MenuID, "MainMenu1", new clsEPMenuItem[] { file, help });
			v.Menu(ContextID, "Context1", new clsEPMenuItem[] { v.Item(ItemHello, "Hello") });
			((IProperties)page).setProperty(EPForm.ID_MainMenu, null, Ref(page.ID, MenuID));
			((IProperties)page).setProperty(EPForm.ID_ContextMenu, null, Ref(page.ID, ContextID));
			v.On(ItemOpen, IDE_ItemClick, v.SetText("Open clicked"));
			v.On(ItemFile, IDE_ItemPopup, v.SetText("File popup"));
			v.On(ItemHelp, IDE_ItemClick, v.SetText("Help clicked"));
			v.On(ItemHello, IDE_ItemClick, v.SetText("Hello clicked"));
			v.On(ItemPicture, IDE_ItemClick, v.Act(page, IDM_PageSaveToBmp, "SavePicture", true, Path.Combine(folder, "page.bmp")));
			v.On(ItemPrint, IDE_ItemClick, v.Act(page, IDM_PagePrint, "Print"));

			// toolbar with two buttons showing pictures from files
			v.toolbar = v.Add(new clsEPToolbar(), ToolbarID, "Toolbar1");
			clsFileList files = new clsFileList();
			files.AddFile(v.Picture("red.png", Color.Red, 24));
			files.AddFile(v.Picture("blue.png", Color.Blue, 24));
			((IProperties)v.toolbar).setProperty(clsEPToolbar.ID_Images, null, files);
			ValToolbarButtons buttons = new ValToolbarButtons();
			for(int i = 0; i < 2; i++)
			{
				clsToolbarButton b = buttons.Add();
				((IPerformer)b).setDefault();
				((IProperties)b).setProperty(3, null, i);
			}
			((IProperties)v.toolbar).setProperty(clsEPToolbar.ID_Buttons, null, buttons);
			page.Controls.Add(v.toolbar);
			v.On(ToolbarID, 2000 + ((IPerformer)buttons[0]).ID, v.SetText("Button0 clicked"));
			v.On(ToolbarID, 2000 + ((IPerformer)buttons[1]).ID, v.SetText("Button1 clicked"),
				v.Act(page, IDM_PageDrawCircle, "DrawCircle", "Circle2", new Point(480, 300), 30, 3f, Color.Green));

			// tray icon with the context menu
			SystemTray tray = v.Add(new SystemTray(), TrayID, "Tray1");
			tray.setProperty(1, null, Ref(page.ID, ContextID));
			tray.setProperty(2, null, v.Icon("tray.ico"));
			tray.setProperty(3, null, "CyvoLix tray");
			page.AddChildPerformer(tray);
			v.On(TrayID, 100, v.SetText("Tray clicked"));
			v.On(TrayID, 101, v.SetText("Tray double-clicked"));

			// hot-spot in the group box: a circle and a rectangle
			clsGroupBox box = (clsGroupBox)page.FindComponentByID(BoxID);
			Hotspots hs = v.Add(new Hotspots(), HotspotID, "Hotspots1");
			SampleProject.Place(hs, 20, 40, 200, 100);
			clsDrawingList shapes = new clsDrawingList();
			clsDrawCircle c = new clsDrawCircle();
			c.center = new Point(40, 40);
			c.radius = 30;
			shapes.AddDrawing(c);
			clsDrawRect r = new clsDrawRect();
			r.rc = new Rectangle(100, 20, 80, 50);
			shapes.AddDrawing(r);
			hs.setProperty(Hotspots.ID_Drawings, null, shapes);
			hs.setProperty(Hotspots.ID_Opacity, null, 0.5f);
			box.Controls.Add(hs);
			v.On(HotspotID, IDE_HotspotClick, v.SetText("Hotspot clicked"));

			// a box that drags (AllowDrag) onto one that takes performers (AllowDrop, DropTypes)
			clsGroupBox drag = v.Add(new clsGroupBox(), DragID, "Drag1");
			SampleProject.Place(drag, 20, 230, 120, 80);
			((IProperties)drag).setProperty(21, null, true);
			page.Controls.Add(drag);
			clsGroupBox drop = v.Add(new clsGroupBox(), DropID, "Drop1");
			SampleProject.Place(drop, 150, 230, 120, 80);
			((IProperties)drop).setProperty(18, null, true);
			DropTypes types = new DropTypes();
			types.Add(enumDroptype.PERFORMER);
			((IProperties)drop).setProperty(19, null, types);
			page.Controls.Add(drop);
			v.On(DragID, IDE_BoxMouseDown, v.SetText("Drag pressed"));
			v.On(DropID, IDE_BoxDragDrop, v.SetText("Dropped on", DropID));
			v.On(DragID, IDE_BoxDropMe, v.SetText("DropMe", DragID));
			// the page's own press, release and click (performer 0, title 7 as the box's text)
			v.On(0, IDE_PageMouseDown, v.SetText("Page pressed", 0));
			v.On(0, IDE_PageMouseUp, v.SetText("Page released", 0));
			v.On(0, SampleProject.IDE_PageClick, v.SetText("Page clicked"));

			((IProperties)page).setProperty(EPForm.ID_Drawings, null, Drawings(v.Picture("green.png", Color.Green, 40)));
			return v.Save("visual.cyv");
		}

		/// <summary>
		/// One drawing of each kind.
		/// </summary>
		public static clsDrawingList Drawings(string image)
		{
			clsDrawingList lst = new clsDrawingList();
			clsDrawLine line = new clsDrawLine();
			line.P1 = new Point(300, 60);
			line.P2 = new Point(540, 60);
			line.width = 3;
			line.color = Color.Red;
			clsDrawCircle circle = new clsDrawCircle();
			circle.center = new Point(340, 120);
			circle.radius = 30;
			circle.color = Color.Blue;
			clsDrawEllips ellipse = new clsDrawEllips();
			ellipse.rc = new Rectangle(390, 90, 90, 50);
			ellipse.fill = true;
			ellipse.fillColor = Color.Yellow;
			clsDrawRect rect = new clsDrawRect();
			rect.rc = new Rectangle(300, 170, 80, 50);
			rect.color = Color.Purple;
			clsDrawArc arc = new clsDrawArc();
			arc.rc = new Rectangle(400, 160, 80, 80);
			arc.startAngle = 0;
			arc.endAngle = 180;
			clsDrawBezier bezier = new clsDrawBezier();
			bezier.ptStart = new Point(300, 260);
			bezier.ptControl1 = new Point(340, 220);
			bezier.ptControl2 = new Point(380, 300);
			bezier.ptEnd = new Point(420, 260);
			clsDrawText text = new clsDrawText();
			text.text = "Drawn text";
			text.pos = new Point(30, 230);
			clsDrawImage img = new clsDrawImage();
			img.filename = image;
			img.rc = new Rectangle(440, 250, 0, 0);
			clsDrawing[] all = new clsDrawing[] { line, circle, ellipse, rect, arc, bezier, text, img };
			for(int i = 0; i < all.Length; i++)
			{
				all[i].nActID = lst.GetNewDrawingID();
				all[i].name = "Draw" + all[i].nActID;
				lst.AddDrawing(all[i]);
			}
			return lst;
		}

		/// <summary>
		/// An icon file: one 16 by 16 picture.
		/// </summary>
		public string Icon(string name)
		{
			string file = Path.Combine(sFolder, name);
			using(Bitmap bmp = new Bitmap(16, 16))
			{
				using(Graphics g = Graphics.FromImage(bmp))
					g.Clear(Color.Orange);
				using(Icon ic = System.Drawing.Icon.FromHandle(bmp.GetHicon()))
				using(FileStream s = new FileStream(file, FileMode.Create))
					ic.Save(s);
			}
			return file;
		}
	}
}
