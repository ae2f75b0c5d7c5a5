/*
 * A dialog for picking one address from a list. The caller clears and fills the list with mIPClear
 * and mIPADDItem, and can preselect an entry with mIPADDtext. Aceptar writes the combo's text to
 * the shared static saciConfig.IPAddressSelected and then closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ConfiguradorSaci
{
    /// <summary>
    /// Lets the user choose which of the machine's addresses the temporally URL uses when more
    /// than one is found. Aceptar stores the choice in saciConfig.IPAddressSelected.
    /// </summary>
    class FrmSeleccionIP : Form
    {
        private Label lblIP;
        private ComboBox cmbIP;
        private Button btnAceptar;

        public FrmSeleccionIP()
        {
            lblIP = new Label();
            lblIP.Text = "Seleccione la dirección IP del servidor de aplicaciones:";
            lblIP.AutoSize = true;
            lblIP.Location = new Point(12, 15);

            cmbIP = new ComboBox();
            // DropDownList stops the user from typing an address, so only an added entry can be
            // chosen.
            cmbIP.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbIP.Location = new Point(15, 40);
            cmbIP.Width = 330;

            btnAceptar = new Button();
            btnAceptar.Text = "Aceptar";
            btnAceptar.Location = new Point(270, 75);
            btnAceptar.Click += new EventHandler(btnAceptar_Click);

            Text = "Dirección IP";
            ClientSize = new Size(360, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            // Pressing Enter runs btnAceptar_Click, the same as clicking Aceptar.
            AcceptButton = btnAceptar;
            Controls.Add(lblIP);
            Controls.Add(cmbIP);
            Controls.Add(btnAceptar);
        }

        public void mIPClear()
        {
            cmbIP.Items.Clear();
        }

        public void mIPADDItem(string ip)
        {
            cmbIP.Items.Add(ip);
        }

        public void mIPADDtext(string ip)
        {
            // The item is found by equality, so the address must already have been added with
            // mIPADDItem.
            cmbIP.SelectedItem = ip;
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            // This is empty when no entry is selected.
            saciConfig.IPAddressSelected = cmbIP.Text;
            Close();
        }
    }
}
