using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CyvoLix.Tests
{
	public class DesignerTests
	{
		private frmDesigner designer;

		public DesignerTests()
		{
			Program.Init();
			designer = Program.Design();
			designer.NewProject();
		}

		private EPForm Page
		{
			get { return (EPForm)Program.objProject.Performers[0]; }
		}

		[Fact]
		public void PerformerAddedWithPropertySetComesBackFromTheSavedProject()
		{
			IPerformer box = designer.AddToPage(new clsGroupBox(), true);
			Assert.Equal(1, box.ID);
			Assert.Equal(Page.ID, box.ParentID);
			Assert.Equal("GroupBox1", box.InstanceName);
			box.setProperty(SampleProject.ID_BoxText, null, "Hello");
			string file = Path.Combine(Path.GetTempPath(), "designed.cyv");
			designer.Save(file);
			string pageName = Page.InstanceName;

			designer.OpenProject(file);
			IPerformer again = Program.objProject.findPerformer(Page.ID, 1, false, false);
			Assert.Equal("Hello", again.getProperty(SampleProject.ID_BoxText, null));
			Assert.Equal(pageName, Page.InstanceName);
			Assert.Equal(2, clsAppGlobals.GetNewPerformerID(Page));
			designer.Close();
		}

		[Fact]
		public void CopiedPerformerAndPageArePastedAsNewOnes()
		{
			// Shown, the property window reads each performer it is given.
			designer.Show();
			IPerformer box = designer.AddToPage(new clsGroupBox(), true);
			box.setProperty(SampleProject.ID_BoxText, null, "Copied");
			designer.Copy(box);
			designer.Paste();
			IPerformer pasted = Program.objProject.findPerformer(Page.ID, 2, false, false);
			Assert.Equal("GroupBox2", pasted.InstanceName);
			Assert.Equal("Copied", pasted.getProperty(SampleProject.ID_BoxText, null));

			designer.CopyPage(Page);
			designer.Paste();
			Assert.Equal(2, Program.objProject.Performers.Length);
			EPForm page2 = (EPForm)Program.objProject.Performers[1];
			Assert.NotEqual(Page.ID, page2.ID);
			Assert.Equal("Copied", page2.FindComponentByID(1).getProperty(SampleProject.ID_BoxText, null));
			designer.Close();
		}

		[Fact]
		public void ClickOnTheDrawingsRowOfAHotspotsShowsItsButtonInTheRow()
		{
			designer.Show();
			// The hot-spot's window takes the focus as it shows.
			designer.AddToPage(new Hotspots(), true);
			clsPropertyWnd props = designer.Controls.OfType<clsPropertyWnd>().Single();
			Rectangle row = props.GetItemRectangle(Hotspots.ID_Drawings);
			typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(props, new object[] { new MouseEventArgs(MouseButtons.Left, 1, row.X + 150, row.Y + 5, 0) });
			props.Refresh();
			Button dots = props.Controls.OfType<Button>().Single();
			Assert.True(dots.Visible);
			Assert.True(row.Contains(dots.Bounds));
			// an arrow key leaves the editor of a text row, Left, as it is
			row = props.GetItemRectangle(1);
			typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(props, new object[] { new MouseEventArgs(MouseButtons.Left, 1, row.X + 150, row.Y + 5, 0) });
			props.Refresh();
			TextBox edit = props.Controls.OfType<TextBox>().Single();
			Assert.True(edit.Visible);
			string left = edit.Text;
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(props, new object[] { new KeyEventArgs(Keys.Down) });
			Assert.Equal(left, edit.Text);
			designer.Close();
		}

		[Fact]
		public void NewProjectAfterOneInThreeLanguagesOffersEnglishAndTheNextCode()
		{
			IPerformer box = designer.AddToPage(new clsGroupBox(), true);
			((MultiLangString)box.GetDescObject(SampleProject.ID_BoxText).objProperty.getValue()).SetString("Drei", 3);
			string file = Path.Combine(Path.GetTempPath(), "languages.cyv");
			designer.Save(file);
			designer.OpenProject(file);
			Assert.Equal(new object[] { 1, 3, 4 }, clsPropLanguageDesc.languageSels.Select(l => l.Value));
			designer.NewProject();
			Assert.Equal(new object[] { 1, 2 }, clsPropLanguageDesc.languageSels.Select(l => l.Value));
			designer.Close();
		}
	}
}
