/*
 * Opens the argument text through the URL opener service.
 */
using System;
using CompactLogManager;
using CompactUtilities;
using JsonLib;
using ServiceLocation;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
		class UrlActionsHandler:SyncClientCodeHandler
		{
			protected override IJSONConvertible HandleClientCodeCall(XmlObject argument)
            {
                ServiceLocator.UrlOpenerService.Open(argument.AsString);
				return null;
			}

			public override string Action
			{
				// This name matches the onclick call that JavascriptApi.ConvertUrlToHyperlink
				// writes into generated links.
				get { return "OpenHyperlink"; }
			}
		}
	}
