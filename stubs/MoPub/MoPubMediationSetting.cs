// Stand-in for the MoPub ads SDK's MoPubMediationSetting: the settings of one mediated ad network,
// which MoPubBinding serializes to a JSON object for the plug-in.
using System.Collections.Generic;

public class MoPubMediationSetting : Dictionary<string, object>
{
}
