/*
 * Fades forms in or out by changing their opacity in fixed steps. A caller calls run() once to
 * reset the timing and prepare the forms, then calls Step() until it returns true, then calls
 * Finish() to set the final opacity. clsPageFade limits the duration to 0.2–20 seconds and the
 * step count to 5–100, and turns both into milliseconds. Fade-in raises one form from 0 toward 1.
 * Fade-out lowers its form while raising an optional second form.
 */
using System.Windows.Forms ;

namespace  CyvoLix
{
  public class clsTailCall
  {
    public enmTailCallStatus status = enmTailCallStatus.START;

    public clsTailCall() {  }

    public clsTailCall(EPForm page, float duration, int refreshRate) {
    }

    virtual public void run() 
    {      
    }

    virtual public bool Step() 
    {
       return true;     
    }
  }

  public class clsPageFade : clsTailCall
  {
    public float Fade_duration = 2f;
    public int nRefreshRate = 20;
    /// <summary>
    /// The form whose opacity is animated; it is set by the constructor and must not be null before
    /// run().
    /// </summary>
    protected EPForm parent = null;

    public clsPageFade(EPForm page, float duration, int refreshRate) : base(page, duration, refreshRate) 
    {
      parent = page;
      Fade_duration = duration;
      if(Fade_duration <= 0.2)  Fade_duration = 0.2f;
      if(Fade_duration > 20f)  Fade_duration = 20f;

      nRefreshRate = refreshRate;
      if(nRefreshRate < 5)  nRefreshRate = 5;
      if(nRefreshRate > 100)  nRefreshRate = 100;
    }

    protected float duration;
    public float delta;
    protected float t;
    protected float percentRate;
    protected float rate;

    override public void run()
    {      
      //--- set the variables for processing ---------------------------
      duration = Fade_duration;
      // Example: 2 seconds and 20 steps give delta 0.1 s, which becomes 100 ms, with duration 2000
      // ms and rate 1/2000.
      delta = duration / nRefreshRate ;

      //--- convert to milliseconds ---------------------------
      duration = duration * 1000;
      delta = delta * 1000;

      rate = 1 / duration;
      t = 0;
    }

    virtual public void Finish() 
    {
      
    }
  }

  public class clsPageFadeIn : clsPageFade
  {
    public clsPageFadeIn(EPForm page, float duration, int refreshRate) : base(page, duration, refreshRate) 
    {   }

    override public void run() 
    {      
      base.run();
      //--- set Form opacity to 0 for fade in ---------------------------
      parent.Opacity = 0;
      Application.DoEvents();
    }

    override public bool Step() 
    {
      // With the 2000 ms example, t takes the values 0, 100, …, 1900, which is 20 steps, so
      // opacity stops at 0.95.
      if(t < duration)
            //--- calculate the percentage for transparent effect ----
      {
        percentRate = rate * t;

        parent.Opacity = percentRate;
        parent.RefreshAll();
        Application.DoEvents();
        t = t + delta;      
        return false;
      }
      else 
      {
        return true ;
      }       
    }
    
    /// <summary>
    /// Step never reaches full opacity, so the final value is set here.
    /// </summary>
    override public void Finish() 
    {
      //--- make sure the page is showing normally ---------------------
      parent.Opacity = 1;
    }
  }

  public class clsPageFadeOut : clsPageFade
  {
    /// <summary>
    /// Optional form that fades in as parent fades out; it must be set before run().
    /// </summary>
    public EPForm Fade_frmIn = null;
    public bool bUnload = false;

    public clsPageFadeOut(EPForm page, float duration, int refreshRate) : base(page, duration, refreshRate) 
    {}

    protected bool bEnable;

    override public void run() 
    {
      base.run();

      // The Enabled state is saved so Finish can restore it unless the form is unloaded.
      bEnable = parent.Enabled;
      parent.Enabled = false;

      if(Fade_frmIn  != null) 
      {
        //--- for fade out ---------------------------
        Fade_frmIn.Opacity = 0;
        Fade_frmIn.Show();
      }
      parent.Show();

      parent.RefreshAll();
      Application.DoEvents();
    }

    override public bool Step() 
    {
      //--- for duration time ---------------------------
      if(t < duration) 
      {
        //--- calculate the percentage for transparent effect ----
        percentRate = rate * t;

        // The two opacities always add up to 1, which gives a crossfade.
        parent.Opacity = 1 - percentRate;
        if(Fade_frmIn  != null) 
        {
          //--- for fade out ---------------------------
          Fade_frmIn.Opacity = percentRate;
        }    
        parent.RefreshAll();
        Application.DoEvents();

        t = t + delta;
        return false;
      }
      else 
      {
        return true;
      }       
    }
    
    override public void Finish() 
    {
      //--- make sure the page is hidden normally ---------------------
      parent.Opacity = 0;
      parent.Invalidate();

      if(Fade_frmIn  != null) 
      {
        //--- for fade out ---------------------------
        Fade_frmIn.Opacity = 1;
        Fade_frmIn.Invalidate();
      }    

      //--- checking for unload ---------------------------
      if(bUnload) 
      {
        parent.Close();
      }    
      else 
      {
        parent.Enabled = bEnable;
      }
    }
  }

}
