/*
 * Base for system mail blocks. It prefixes the prefab name with the system block folder and
 * exposes the mail, its system part and the related alliance, all read from Data under "mail".
 */
using Data;

public class SystemCommonBlock : DynamicControl
{
    protected SystemCommonBlock(string prefabName = null)
        : base("Mail/System/Block/" + prefabName)
    {
    }

    protected ReportMailData Mail
    {
        get { return Data != null ? Data.Get<ReportMailData>("mail") : null; }
    }

    protected SystemMailData System
    {
        get { return Mail != null ? Mail.System : null; }
    }

    protected AllianceData Alliance
    {
        get
        {
            // The mail's own alliance is used when its Id is positive; otherwise the sending
            // user's alliance is used, or null when there is no user.
            return Mail != null ? (System.Alliance.Id>0 ? System.Alliance : (System.User!=null ? System.User.Alliance : null)) : null;
        }
    }
}
