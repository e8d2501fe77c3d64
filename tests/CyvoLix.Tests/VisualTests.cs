using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CyvoLix.Tests
{
	/// <summary>
	/// The visual performers of VisualProject, played from a saved project through the start's
	/// engine. The printing tests need the print server of tests/printserver.
	/// </summary>
	public class VisualTests : IDisposable
	{
		private EPForm page = null;

		public VisualTests()
		{
			Program.Init();
		}

		public void Dispose()
		{
			if(page != null)
				page.Close();
			Program.Init();
		}

		private static string folder(string name)
		{
			return Path.Combine(Path.GetTempPath(), "cyvolix-visual-" + name);
		}

		private void play(string name)
		{
			Program.Open(VisualProject.Make(folder(name)));
			page = Program.Run();
			page.Show();
			for(int i = 0; i < 10; i++)
				Application.DoEvents();
		}

		private IPerformer find(int id)
		{
			return Program.objProject.findPerformer(page.ID, id, false, false);
		}

		private string status(int box = VisualProject.BoxID)
		{
			return (string)find(box).getProperty(VisualProject.ID_BoxText, null);
		}

		private void exec(IPerformer p, int method, params object[] values)
		{
			clsTaskEngine.ExecuteAction(VisualProject.Action(p, page.ID, method, values), null, null, 0);
		}

		private static object field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		private static void call(object o, Type t, string method, params object[] args)
		{
			t.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		/// <summary>
		/// The file the test printer wrote, once the print server has written it.
		/// </summary>
		private static string printed(string before)
		{
			string file = Path.Combine(Environment.GetEnvironmentVariable("CYVOLIX_PRINT_DIR") ?? "/tmp/cyvolix-cups", "out", "out.prn");
			for(int i = 0; i < 100; i++)
			{
				if(File.Exists(file) && File.ReadAllText(file) != before)
					return File.ReadAllText(file);
				Thread.Sleep(100);
			}
			return "";
		}

		private static string printedBefore()
		{
			string file = Path.Combine(Environment.GetEnvironmentVariable("CYVOLIX_PRINT_DIR") ?? "/tmp/cyvolix-cups", "out", "out.prn");
			return File.Exists(file) ? File.ReadAllText(file) : "";
		}

		[Fact]
		public void MainMenuItemsRunTheirTasksAndHideThroughTheirMethod()
		{
			play("menu");
			MainMenu mm = page.Menu;
			Assert.Equal("File", mm.MenuItems[0].Text);
			Assert.Equal("Help", mm.MenuItems[1].Text);
			MenuItem file = mm.MenuItems[0];
			Assert.Equal("Save picture", file.MenuItems[1].Text);
			call(file, typeof(MenuItem), "OnPopup", EventArgs.Empty);
			Assert.Equal("File popup", status());
			file.MenuItems[0].PerformClick();
			Assert.Equal("Open clicked", status());
			page.ContextMenu.MenuItems[0].PerformClick();
			Assert.Equal("Hello clicked", status());

			// a new name leaves the caption shown
			find(VisualProject.ItemHelp).setProperty(0, null, "mnuHelp");
			Assert.Equal("Help", mm.MenuItems[1].Text);
			exec(find(VisualProject.ItemHelp), 3);
			Assert.False(mm.MenuItems[1].Visible);
		}

		[Fact]
		public void EmptyMenuGivesThePageNoMenuBar()
		{
			play("emptymenu");
			clsMenuPerformer empty = new clsMenuPerformer();
			((IPerformer)empty).ID = 40;
			((IPerformer)empty).ParentID = page.ID;
			page.AddChildPerformer(empty);
			((IProperties)page).setProperty(EPForm.ID_MainMenu, null, VisualProject.Ref(page.ID, 40));
			Assert.Null(page.Menu);
		}

		[Fact]
		public void ItemsNamedBeforeTheyJoinThePageGetIDsOfTheirOwn()
		{
			frmDesigner d = Program.Design();
			VisualProject v = new VisualProject(folder("ids"));
			v.Menu(VisualProject.MenuID, "Menu1", new clsEPMenuItem[] { v.Item(VisualProject.ItemFile, "File") });
			int first = clsAppGlobals.GetNewPerformerID(v.page);
			Assert.True(first > VisualProject.ItemFile);
			Assert.Equal(first + 1, clsAppGlobals.GetNewPerformerID(v.page));
			d.Dispose();
		}

		[Fact]
		public void ToolbarButtonsShowTheirPicturesAndRunTheirEntryOfButtonClick()
		{
			play("toolbar");
			clsEPToolbar tb = (clsEPToolbar)find(VisualProject.ToolbarID);
			Assert.Equal(2, tb.ImageList.Images.Count);
			Assert.Equal(1, tb.Buttons[1].ImageIndex);
			clsMultiEvent all = (clsMultiEvent)((IPerformer)tb).getEventByID(103);
			Assert.Equal(2, all.Count);

			call(tb, typeof(ToolBar), "OnButtonClick", new ToolBarButtonClickEventArgs(tb.Buttons[1]));
			Assert.Equal("Button1 clicked", status());
			clsDrawingList lst = (clsDrawingList)((IProperties)page).getProperty(EPForm.ID_Drawings, null);
			Assert.Equal("Circle2", lst[lst.Count - 1].name);
			call(tb, typeof(ToolBar), "OnButtonClick", new ToolBarButtonClickEventArgs(tb.Buttons[0]));
			Assert.Equal("Button0 clicked", status());
		}

		[Fact]
		public void GroupBoxCarriesItsPerformersAndPaintsItsDrawings()
		{
			play("box");
			clsGroupBox box = (clsGroupBox)find(VisualProject.BoxID);
			Hotspots hs = (Hotspots)find(VisualProject.HotspotID);
			Assert.Same(box, hs.Parent);
			Form cover = (Form)field(hs, "form");
			Point was = cover.Location;
			exec(box, 0, new Point(box.Left + 30, box.Top + 20));
			Application.DoEvents();
			Assert.Equal(new Point(was.X + 30, was.Y + 20), cover.Location);

			clsDrawRect r = new clsDrawRect();
			r.rc = new Rectangle(100, 100, 20, 20);
			r.fill = true;
			r.fillColor = Color.Red;
			box.AddControlDrawing(r);
			using(Bitmap bmp = new Bitmap(box.Width, box.Height))
			{
				box.DrawToBitmap(bmp, new Rectangle(0, 0, box.Width, box.Height));
				Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(110, 110).ToArgb());
			}
		}

		[Fact]
		public void TrayIconShowsItsTextIconAndMenuAndRunsItsClicks()
		{
			play("tray");
			NotifyIcon icon = (NotifyIcon)field(find(VisualProject.TrayID), "notifyIcon");
			Assert.True(icon.Visible);
			Assert.Equal("CyvoLix tray", icon.Text);
			Assert.Equal(16, icon.Icon.Width);
			icon.ContextMenu.MenuItems[0].PerformClick();
			Assert.Equal("Hello clicked", status());
			call(icon, typeof(NotifyIcon), "OnClick", EventArgs.Empty);
			Assert.Equal("Tray clicked", status());
			call(icon, typeof(NotifyIcon), "OnDoubleClick", EventArgs.Empty);
			Assert.Equal("Tray double-clicked", status());
		}

		[DllImport("libX11.so.6")]
		private static extern IntPtr XOpenDisplay(string name);
		[DllImport("libX11.so.6")]
		private static extern int XFlush(IntPtr display);
		[DllImport("libXtst.so.6")]
		private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);
		[DllImport("libXtst.so.6")]
		private static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, ulong delay);

		/// <summary>
		/// Drags with the X pointer, as a user does: the left button goes down at from, the pointer
		/// moves to to in steps, and the button comes up there. The X server plays the steps 100 ms
		/// apart, while the page runs its messages (the drag loop runs inside them).
		/// </summary>
		private void drag(Point from, Point to)
		{
			IntPtr d = XOpenDisplay(null);
			XTestFakeMotionEvent(d, -1, from.X, from.Y, 0);
			XTestFakeButtonEvent(d, 1, true, 100);
			for(int i = 1; i <= 4; i++)
				XTestFakeMotionEvent(d, -1, from.X + (to.X - from.X) * i / 4, from.Y + (to.Y - from.Y) * i / 4, 100);
			XTestFakeButtonEvent(d, 1, false, 300);
			XFlush(d);
			pump();
		}

		/// <summary>
		/// Presses (or releases) the left button at a point, as a user does.
		/// </summary>
		private void button(Point at, bool press)
		{
			IntPtr d = XOpenDisplay(null);
			XTestFakeMotionEvent(d, -1, at.X, at.Y, 0);
			XTestFakeButtonEvent(d, 1, press, 100);
			XFlush(d);
			pump();
		}

		private static void pump()
		{
			for(int i = 0; i < 200; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		[Fact]
		public void GroupBoxAndPageRaiseMouseDownAndDragsOntoADropTarget()
		{
			play("drag");
			Control from = (Control)find(VisualProject.DragID);
			Control to = (Control)find(VisualProject.DropID);
			drag(from.PointToScreen(new Point(60, 40)), to.PointToScreen(new Point(60, 40)));
			Assert.Equal("Drag pressed", status());
			Assert.Equal("Dropped on", status(VisualProject.DropID));
			Assert.Equal("DropMe", status(VisualProject.DragID));

			Point free = page.PointToScreen(new Point(500, 350));
			button(free, true);
			Assert.Equal("Page pressed", page.Text);
			Assert.Equal("Drag pressed", status());
			button(free, false);
			Assert.Equal("Page released", page.Text);
			Assert.Equal("Page clicked", status());
		}

		[Fact]
		public void HotspotsCoverThePageWithTheirShapesAndRaiseClick()
		{
			play("hotspots");
			Hotspots hs = (Hotspots)find(VisualProject.HotspotID);
			frmHotspots cover = (frmHotspots)field(hs, "form");
			Assert.True(cover.Visible);
			Assert.False(hs.Visible);
			Assert.True(cover.Region.IsVisible(40, 40));
			Assert.False(cover.Region.IsVisible(80, 90));
			call(cover, typeof(Control), "OnClick", EventArgs.Empty);
			Assert.Equal("Hotspot clicked", status());

			exec(hs, 3, Color.Blue);
			Assert.Equal(Color.Blue.ToArgb(), hs.GetColor().ToArgb());
		}

		[Fact]
		public void PageDrawingsComeBackAndChangeByName()
		{
			play("drawings");
			clsDrawingList lst = (clsDrawingList)((IProperties)page).getProperty(EPForm.ID_Drawings, null);
			Type[] kinds = { typeof(clsDrawLine), typeof(clsDrawCircle), typeof(clsDrawEllips), typeof(clsDrawRect),
				typeof(clsDrawArc), typeof(clsDrawBezier), typeof(clsDrawText), typeof(clsDrawImage) };
			Assert.Equal(kinds.Length, lst.Count);
			for(int i = 0; i < kinds.Length; i++)
				Assert.IsType(kinds[i], lst[i]);

			exec(page, VisualProject.IDM_PageDrawCircle, "Draw2", new Point(10, 10), 5);
			Assert.Equal(kinds.Length, lst.Count);
			Assert.Equal(5, ((clsDrawCircle)lst[1]).radius);
			exec(page, 11, "Draw1");
			Assert.Equal("Draw2", lst[0].name);
			exec(page, 40);
			Assert.Equal(0, clsProperty.ToInt(((IProperties)page).getProperty(53, null)));
			exec(page, 12);
			Assert.Equal(0, lst.Count);
		}

		[Fact]
		public void MissingPictureFilesAreLeftOut()
		{
			play("missing");
			string missing = Path.Combine(folder("missing"), "none.png");
			clsEPToolbar tb = (clsEPToolbar)find(VisualProject.ToolbarID);
			((IProperties)tb).setProperty(12, null, missing);
			Assert.Null(tb.BackgroundImage);

			SystemTray tray = (SystemTray)find(VisualProject.TrayID);
			Icon before = ((NotifyIcon)field(tray, "notifyIcon")).Icon;
			tray.setProperty(2, null, missing);
			Assert.Same(before, ((NotifyIcon)field(tray, "notifyIcon")).Icon);

			clsDrawImage img = new clsDrawImage();
			img.filename = missing;
			using(Bitmap bmp = new Bitmap(40, 40))
			{
				using(Graphics g = Graphics.FromImage(bmp))
				{
					g.Clear(Color.White);
					img.Draw(g);
				}
				Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(1, 1).ToArgb());
			}
		}

		[Fact]
		public void PageSavesItsPictureAndPrintsIt()
		{
			play("capture");
			page.Refresh();
			Application.DoEvents();
			string bmp = Path.Combine(folder("capture"), "shot.bmp");
			File.Delete(bmp);
			exec(page, VisualProject.IDM_PageSaveToBmp, true, bmp);
			using(Bitmap b = new Bitmap(bmp))
			{
				Assert.Equal(page.ClientSize, b.Size);
				// the middle of the filled ellipse
				Assert.Equal(Color.Yellow.ToArgb(), b.GetPixel(435, 115).ToArgb());
			}

			string before = printedBefore();
			exec(page, VisualProject.IDM_PagePrint);
			string ps = printed(before);
			Assert.Contains("%%Title: PrintWindow", ps);
			Assert.Contains(page.ClientSize.Width + " " + page.ClientSize.Height + " 8 [", ps);
		}

		[Fact]
		public void PictureErrorsComeBackWithTheirText()
		{
			play("badfile");
			string msg = "";
			clsAppGlobals.OnException = delegate(object sender, string sTrace, string sMsg) { msg = sMsg; };
			exec(page, VisualProject.IDM_PageSaveToBmp, true, "/nonexistent/folder/page.bmp");
			Assert.Contains("The picture file could not be written", msg);
		}

		[Fact]
		public void TextFilePrintsOverAsManyPagesAsItNeeds()
		{
			string file = Path.Combine(folder("text"), "lines.txt");
			Directory.CreateDirectory(folder("text"));
			string[] lines = new string[150];
			for(int i = 0; i < lines.Length; i++)
				lines[i] = "Line " + i;
			File.WriteAllLines(file, lines);
			string before = printedBefore();
			new clsPrint().PrintText(file, null);
			string ps = printed(before);
			Assert.StartsWith("%!PS", ps);
			int pages = int.Parse(ps.Substring(ps.IndexOf("%%Pages: ") + 9).Split('\n')[0]);
			Assert.True(pages > 1);
		}
	}

	/// <summary>
	/// The rules of a drawing list: coordinate drawings, copies.
	/// </summary>
	public class DrawingListTests
	{
		private static clsDrawLine line(string name, int id)
		{
			clsDrawLine d = new clsDrawLine();
			d.name = name;
			d.nActID = id;
			return d;
		}

		[Fact]
		public void OnlyTheOriginsBeforeADrawingMoveIt()
		{
			clsDrawingList lst = new clsDrawingList();
			clsDrawOrigin o1 = new clsDrawOrigin();
			o1.x = 10;
			o1.y = 20;
			clsDrawOrigin o2 = new clsDrawOrigin();
			o2.x = 5;
			o2.y = 5;
			o2.name = "Origin2";
			lst.AddDrawing(o1);
			lst.AddDrawing(line("L", 1));
			lst.AddDrawing(o2);
			using(Bitmap bmp = new Bitmap(10, 10))
			{
				using(Graphics g = Graphics.FromImage(bmp))
				{
					lst.SetCoordinates(g, "L");
					Assert.Equal(10f, g.Transform.OffsetX);
					Assert.Equal(20f, g.Transform.OffsetY);
				}
				using(Graphics g = Graphics.FromImage(bmp))
				{
					lst.SetCoordinates(g, "new");
					Assert.Equal(15f, g.Transform.OffsetX);
				}
			}
		}

		[Fact]
		public void SavedOrCopiedListsKeepTheirDrawingsApart()
		{
			clsDrawingList lst = VisualProject.Drawings("none.png");
			clsDrawTextRect box = new clsDrawTextRect();
			box.rcBounds = new Rectangle(5, 6, 70, 80);
			box.align = ContentAlignment.BottomRight;
			lst.AddDrawing(box);
			BinaryFormatter f = new BinaryFormatter();
			MemoryStream s = new MemoryStream();
			f.Serialize(s, lst);
			s.Position = 0;
			clsDrawingList back = (clsDrawingList)f.Deserialize(s);
			back.OnDeserialize();
			Assert.Equal(lst.Count, back.Count);
			for(int i = 0; i < lst.Count; i++)
			{
				Assert.Equal(lst[i].GetType(), back[i].GetType());
				Assert.Equal(lst[i].name, back[i].name);
				Assert.Equal(lst[i].nActID, back[i].nActID);
			}
			Assert.Equal(new Point(540, 60), ((clsDrawLine)back[0]).P2);
			clsDrawTextRect boxBack = (clsDrawTextRect)back[lst.Count - 1];
			Assert.Equal(box.rcBounds, boxBack.rcBounds);
			Assert.Equal(ContentAlignment.BottomRight, boxBack.align);

			clsDrawingList copy = lst.Clone();
			((clsDrawLine)copy[0]).P2 = new Point(1, 1);
			Assert.Equal(new Point(540, 60), ((clsDrawLine)lst[0]).P2);
			Assert.Equal(box.rcBounds, ((clsDrawTextRect)copy[lst.Count - 1]).rcBounds);
		}
	}
}
