/*
 * Serves as the base user control for design-format editors: every setter, LoadFormat,
 * LoadAttributes and Refresh do nothing here, and GetText returns an empty string, so a derived
 * editor only overrides what it supports. InitializeComponent scales by font and sets a 755 by 460
 * size.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

// Base control for editors of a design format, the derived editors
// override the methods they support
public class FormatEditorControl : UserControl
{
    protected AppContext Owner;

    private System.ComponentModel.IContainer components;

    public FormatEditorControl()
    {
        InitializeComponent();
    }

    // Loads the format of the given context
    public virtual void LoadFormat(AppContext context)
    {
    }

    public virtual void SetTitleText(string text)
    {
    }

    public virtual void SetHeaderText(string text)
    {
    }

    public virtual void SetFooterText(string text)
    {
    }

    public virtual void SetStyleSheet(string path)
    {
    }

    public virtual void SetChoiceText(string text)
    {
    }

    public virtual void SetAttribute(string name, bool selected)
    {
    }

    public virtual void RemoveAttribute(string name)
    {
    }

    public virtual string GetText()
    {
        return "";
    }

    public virtual void LoadAttributes(List<ParseMessage> messages)
    {
    }

    /// <summary>
    /// Declared with new, this hides Control.Refresh instead of overriding it, so a call through a
    /// Control or UserControl reference reaches the base Refresh, and only calls typed as this
    /// class reach derived versions.
    /// </summary>
    public new virtual void Refresh()
    {
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.SuspendLayout();
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Name = StringTable.Get(49937);
        this.Size = new System.Drawing.Size(755, 460);
        this.ResumeLayout(false);
    }
}
