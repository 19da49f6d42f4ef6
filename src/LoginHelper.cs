/*
 * Runs the login popups in a fixed order: monthly sign-in, seven-day sign-in, news, then the
 * caller's callback. Each stage starts here and ends when outside code calls the matching Finish
 * method, which starts the next stage. The later two stages start by sending events. mState
 * records the current stage, and Reset clears both the stage and any pending callback.
 */
using System;
using GameCore;

public class LoginHelper : Single<LoginHelper>
{
    enum LoginState
    {
        STATE_NOT_READY = -1,
        STATE_MONTH_SIGN_IN = 0,
        STATE_SEVEN_DAY_SIGN_IN = 1,
        STATE_NEWS = 2,
        STATE_FINISHED = 3,
    }

    public delegate void LoginFinishCallback();

    private LoginFinishCallback mLoginCb = null;
    private LoginState mState = LoginState.STATE_NOT_READY;

    public void Reset()
    {
        this.mState = LoginState.STATE_NOT_READY;
        this.mLoginCb = null;
    }

    public void LoginStart(LoginFinishCallback cb = null)
    {
        this.mLoginCb = cb;
        this.StartMonthlySigning();
    }

    private void StartMonthlySigning()
    {
        this.mState = LoginState.STATE_MONTH_SIGN_IN;
        DailyAttendController.Instance.StartMonthlySigning();
    }

    public void MonthlySigningFinish()
    {
        this.StartSevenDaysSigning();
    }

    private void StartSevenDaysSigning()
    {
        this.mState = LoginState.STATE_SEVEN_DAY_SIGN_IN;

        EventManager.Instance.SendEvent("DailyAttendControlClose", string.Empty);
    }

    public void SevenDaysSigningFinish()
    {
        this.StartNews();
    }

    private void StartNews()
    {
        this.mState = LoginState.STATE_NEWS;
        EventManager.Instance.SendEvent("MsgStartNews", string.Empty);
    }

    public void NewsFinished()
    {
        this.mState = LoginState.STATE_FINISHED;
        // The callback is cleared after it runs, so it fires at most once, and a repeated
        // NewsFinished calls nothing.
        if (this.mLoginCb != null)
        {
            this.mLoginCb();
        }
        this.mLoginCb = null;
    }
}
