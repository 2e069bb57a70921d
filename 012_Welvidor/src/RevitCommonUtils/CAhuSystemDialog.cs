/*
 * Shows a form where the user picks a mechanical system for each connector group and, optionally,
 * a duct series. The caller constructs it, sets ductSeries if wanted, and then calls init. init
 * fills each combo from the CAhuSystems lists, or disables it when that group has no connectors.
 * On OK, the chosen names are written back through the setSelected methods, and the duct name is
 * kept so selectedDuctSerie can look up the matching type afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;

namespace Welvidor.RevitCommonUtils
{
  public partial class CAhuSystemDialog : Form
  {
    public CAhuSystemDialog(string title, Icon icon)
    {
      // If InitializeComponent or the title and icon assignments throw, this flag is still false
      // and the finally block disposes the half-built form.
      bool constructed = false;
      try
      {
        InitializeComponent();
        if (title != null)
          Text = title;
        if (icon != null)
          Icon = icon;
        else
          ShowIcon = false;
        m_systems = null;
        m_ductSeries = null;
        m_selectedDuctSerie = "";
        constructed = true;
      }
      finally
      {
        if (!constructed)
          base.Dispose(true);
      }
    }

    /// <summary>
    /// Set ductSeries before calling this, because m_ductSeries is read here and, while still null,
    /// the duct group is hidden. A combo is disabled when its connector list is empty, and
    /// buttonOK_Click then leaves that system unset.
    /// </summary>
    public void init(CAhuSystems systems)
    {
      m_systems = systems;
      if (m_systems.supplyConnectors.Count != 0)
        fillSystemCombo(m_comboSupply, m_systems.supplySystems);
      else
        m_comboSupply.Enabled = false;
      if (m_systems.outdoorConnectors.Count != 0)
        fillSystemCombo(m_comboOutdoor, m_systems.outdoorSystems);
      else
        m_comboOutdoor.Enabled = false;
      if (m_systems.extractConnectors.Count != 0)
        fillSystemCombo(m_comboExtract, m_systems.extractSystems);
      else
        m_comboExtract.Enabled = false;
      if (m_systems.exhaustConnectors.Count != 0)
        fillSystemCombo(m_comboExhaust, m_systems.exhaustSystems);
      else
        m_comboExhaust.Enabled = false;
      if (m_ductSeries == null)
      {
        m_groupDuct.Visible = false;
        // Shrinking the client height from 316 to 259 removes the hidden duct group's space, and
        // the bottom-anchored OK and Cancel buttons move up with it.
        ClientSize = new Size(416, 259);
      }
      else
        fillDuctCombo();
    }

    public CAhuSystems systems
    {
      get
      {
        return m_systems;
      }
    }

    public List<MEPCurveType> ductSeries
    {
      set
      {
        m_ductSeries = value;
      }
    }

    /// <summary>
    /// Returns the first series whose Name equals the text captured on OK, or null when none
    /// matches.
    /// </summary>
    public MEPCurveType selectedDuctSerie
    {
      get
      {
        foreach (MEPCurveType mepCurveType in m_ductSeries)
        {
          if (((Element) mepCurveType).Name.Equals(m_selectedDuctSerie))
            return mepCurveType;
        }
        return null;
      }
    }

    private void fillSystemCombo(ComboBox combo, List<MechanicalSystem> systems)
    {
      if (systems.Count == 0)
      {
        combo.Items.Add((object) "No valid systems found");
        combo.SelectedIndex = 0;
        combo.Enabled = false;
        return;
      }
      combo.BeginUpdate();
      // "Undefined" is added and selected by default, so choosing nothing is always allowed.
      combo.Items.Add((object) "Undefined");
      foreach (MechanicalSystem mechanicalSystem in systems)
        combo.Items.Add((object) ((Element) mechanicalSystem).Name);
      // The combo is Sorted, so "Undefined" lands at its alphabetical position, and IndexOf finds
      // it instead of assuming index 0.
      combo.SelectedIndex = combo.Items.IndexOf((object) "Undefined");
      combo.EndUpdate();
    }

    private void fillDuctCombo()
    {
      if (m_ductSeries.Count == 0)
      {
        m_comboDuct.Items.Add((object) "No duct series found");
        m_comboDuct.SelectedIndex = 0;
        m_comboDuct.Enabled = false;
        return;
      }
      m_comboDuct.BeginUpdate();
      foreach (MEPCurveType mepCurveType in m_ductSeries)
        m_comboDuct.Items.Add((object) ((Element) mepCurveType).Name);
      // Because the combo is Sorted, index 0 is the alphabetically first name, not necessarily the
      // first entry of m_ductSeries.
      m_comboDuct.SelectedIndex = 0;
      m_comboDuct.EndUpdate();
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
      // Only the supply and outdoor choices are compared. Returning here leaves the form open so
      // the user can change the selection.
      if (m_comboSupply.Enabled && !m_comboSupply.Text.Equals("Undefined") && m_comboSupply.Text.Equals(m_comboOutdoor.Text))
      {
        MessageBox.Show("Same system selected for two connections", this.Text, MessageBoxButtons.OK);
        return;
      }
      // Disabled combos are skipped, so those groups get no call, and each selection is passed as
      // its displayed name text.
      if (m_comboSupply.Enabled)
        m_systems.setSelectedSupplySystem(m_comboSupply.Text);
      if (m_comboOutdoor.Enabled)
        m_systems.setSelectedOutdoorSystem(m_comboOutdoor.Text);
      if (m_comboExtract.Enabled)
        m_systems.setSelectedExtractSystem(m_comboExtract.Text);
      if (m_comboExhaust.Enabled)
        m_systems.setSelectedExhaustSystem(m_comboExhaust.Text);
      if (m_ductSeries != null && m_comboDuct.Enabled)
        m_selectedDuctSerie = m_comboDuct.Text;
      DialogResult = DialogResult.OK;
      Close();
    }

    private CAhuSystems m_systems;
    private List<MEPCurveType> m_ductSeries;
    private string m_selectedDuctSerie;
    private GroupBox m_groupSystems;
    private ComboBox m_comboSupply;
    private ComboBox m_comboOutdoor;
    private ComboBox m_comboExtract;
    private ComboBox m_comboExhaust;
    private Button m_buttonCancel;
    private Button m_buttonOK;
    private ComboBox m_comboDuct;
    private GroupBox m_groupDuct;
  }
}
