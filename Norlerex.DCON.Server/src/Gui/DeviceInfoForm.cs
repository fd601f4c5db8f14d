using System;
using System.Drawing;
using System.Windows.Forms;
using Norlerex.Common;

namespace Norlerex.DCON.Server.Gui
{
    /// <summary>Slot Info: the devices in the server's slots, kept up to date while the window is open.</summary>
    internal sealed class DeviceInfoForm : Form
    {
        private readonly ListView List = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, GridLines = true };
        private AdsServer Server;

        public DeviceInfoForm()
        {
            Text = "Slot Info";
            ShowInTaskbar = false;
            BackColor = Color.White;
            ClientSize = new Size(560, 300);
            List.Columns.Add("Slot", 45);
            List.Columns.Add("Device", 160);
            List.Columns.Add("Type", 110);
            List.Columns.Add("Address", 110);
            List.Columns.Add("Created", 60);
            List.Columns.Add("Memory", 70);
            Controls.Add(List);
            Load += (s, e) => Attach();
            FormClosed += (s, e) => Detach();
        }

        /// <summary>One row per occupied slot: slot, name, type, address, times created, memory in kB.</summary>
        internal void RefreshList()
        {
            List.Items.Clear();
            if (Server?.GetDevices() == null) return;
            foreach (var entry in Server.GetDevices())
            {
                Server.DeviceInfos.TryGetValue(entry.Key, out var info);
                Server.SlotAllocationCount.TryGetValue(entry.Key, out var count);
                List.Items.Add(new ListViewItem(new[]
                {
                    entry.Key.ToString(), entry.Value?.Name, entry.Value?.Type, info?.Address, count.ToString(),
                    ((info?.Memory ?? 0) / 1024).ToString(),
                }));
            }
        }

        private void Attach()
        {
            Server = ServerForm.Server;
            if (Server != null) Server.SlotAllocationChanged += OnSlotAllocationChanged;
            RefreshList();
        }

        private void Detach()
        {
            if (Server != null) Server.SlotAllocationChanged -= OnSlotAllocationChanged;
        }

        private void OnSlotAllocationChanged(object sender, EventArgs e)
        {
            if (IsHandleCreated && !IsDisposed) this.UIThreadBeginInvoke(RefreshList);
        }
    }
}
