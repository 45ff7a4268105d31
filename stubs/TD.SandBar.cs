// Stand-in for the TD.SandBar menu and toolbar library, which no package registry serves.
// It holds only the members that WebMonitorMain and LogViewer use and draws them with the
// Windows Forms ToolStrip classes: menus and toolbar buttons show and raise Activate when clicked.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandBar
{
	/// <summary>
	/// Ties the bar containers to their form.
	/// </summary>
	public class SandBarManager
	{
		public Form OwnerForm;
	}

	/// <summary>
	/// Docked panel that stacks its bars top to bottom in the order they were added.
	/// </summary>
	public class ToolBarContainer : Panel
	{
		public SandBarManager Manager;
		public Guid Guid;

		protected override void OnLayout(LayoutEventArgs e)
		{
			int y = 0;
			foreach (Control Bar in Controls)
			{
				if (!Bar.Visible)
					continue;
				Bar.SetBounds(0, y, Width, Bar.PreferredSize.Height);
				y += Bar.Height;
			}

			if (Dock == DockStyle.Left || Dock == DockStyle.Right)
				Width = y;
			else
				Height = y;
		}
	}

	/// <summary>
	/// A tool bar; menu bars derive from it.
	/// </summary>
	public class ToolBar : ToolStrip
	{
		public int DockLine;
		public Guid Guid;

		public ToolBar()
		{
			Dock = DockStyle.None;
			GripStyle = ToolStripGripStyle.Hidden;
		}
	}

	public class MenuBar : ToolBar
	{
		public Form OwnerForm;
	}

	/// <summary>
	/// Base of every bar item: Activate is raised on a click, BeginGroup puts a separator before
	/// the item and Items holds its drop-down entries.
	/// </summary>
	public abstract class ToolbarItemBase : ToolStripMenuItem
	{
		public event EventHandler Activate;

		private bool bBeginGroup = false;
		private ToolStripSeparator Separator = null;

		protected ToolbarItemBase() { }

		protected ToolbarItemBase(string Text) : base(Text) { }

		public ToolStripItemCollection Items
		{
			get { return DropDownItems; }
		}

		public bool BeginGroup
		{
			get { return bBeginGroup; }
			set
			{
				bBeginGroup = value;
				AddSeparator();
			}
		}

		private void AddSeparator()
		{
			ToolStrip Bar = Owner;
			if (!bBeginGroup || Bar == null || (Separator != null && Separator.Owner == Bar))
				return;

			// While the item is being added it is not in the list yet and goes in after the separator.
			int Index = Bar.Items.IndexOf(this);
			Separator = new ToolStripSeparator();
			Bar.Items.Insert(Index < 0 ? Bar.Items.Count : Index, Separator);
		}

		protected override void OnOwnerChanged(EventArgs e)
		{
			base.OnOwnerChanged(e);
			AddSeparator();
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (Activate != null)
				Activate(this, e);
		}
	}

	/// <summary>
	/// A top level entry on a menu bar.
	/// </summary>
	public class MenuBarItem : ToolbarItemBase
	{
	}

	/// <summary>
	/// An entry in a drop-down menu.
	/// </summary>
	public class MenuButtonItem : ToolbarItemBase
	{
		public MenuButtonItem() { }

		public MenuButtonItem(string Text) : base(Text) { }
	}

	/// <summary>
	/// A tool bar button.
	/// </summary>
	public class ButtonItem : ToolbarItemBase
	{
	}

	/// <summary>
	/// A menu kept off its menu bar that pops up its items where Show puts it.
	/// </summary>
	public class ContextMenuBarItem : ToolbarItemBase
	{
		public ContextMenuBarItem()
		{
			Visible = false;
		}

		public void Show(Control Control, Point Position)
		{
			// Off the bar the item has no place for the menu to connect to.
			DropDown.OwnerItem = null;
			DropDown.Show(Control, Position);
		}
	}
}
