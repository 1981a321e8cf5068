// The page side of the JavaScript API (CrossPlatformModule.Utils.JsApi.JavascriptApi), embedded as
// <assembly>.CrossPlatformModule.Utils.JsApi.Internal.welrodex_client.js and included in every page
// after jQuery. welrodex.ClientCode sends an action to C# as <call><action/><callback/><guid/><arg/></call>
// through the web view's native bridge (named to its constructor, e.g. "JS2CS.CallCS"); the answers come
// back through window.__welrodexClientCodeCallBackHandler({callback, arg, docGuid}).
var welrodex = welrodex || {};

(function (welrodex, $) {
	function escapeXml(text) {
		return String(text).replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;');
	}

	// As XmlObject reads it back: an object gives one child element per key, an array <item>
	// children, anything else its text.
	function toXml(name, value) {
		var inner = '', key, i;
		if (value instanceof Array) {
			for (i = 0; i < value.length; i++) inner += toXml('item', value[i]);
		} else if (value !== null && typeof value === 'object') {
			for (key in value) if (value.hasOwnProperty(key)) inner += toXml(key, value[key]);
		} else if (value !== null && value !== undefined) {
			inner = escapeXml(value);
		}
		return '<' + name + '>' + inner + '</' + name + '>';
	}

	welrodex.ClientCode = function (bridgeName) {
		var self = this, callbacks = {}, nextId = 1, guid = '', path = bridgeName.split('.');

		function send(xml) {
			var target = window, i;
			for (i = 0; i < path.length - 1; i++) target = target[path[i]];
			target[path[path.length - 1]](xml);
		}

		// The id of the document; answers carry it back.
		this.SetGuid = function (value) { guid = value; };

		// callback(arg) gets the handler's answer; without a callback the answer is dropped. The
		// callback and guid go before arg, so that keys of arg cannot shadow them.
		this.Call = function (action, arg, callback) {
			var id = '';
			if (typeof callback === 'function') {
				id = 'cb' + (nextId++);
				callbacks[id] = callback;
			}
			send('<call>' + toXml('action', action) + toXml('callback', id) + toXml('guid', guid) + toXml('arg', arg) + '</call>');
		};

		this.SetWaitingScreen = function (show, source) {
			self.Call('SetWaitingScreen', { 'boolean': show, src: source });
		};

		// The answer comes as the JSON text of {callback, arg, docGuid}; one for another document
		// or an unknown callback is dropped.
		window.__welrodexClientCodeCallBackHandler = function (message) {
			var answer = typeof message === 'string' ? JSON.parse(message) : message;
			var callback = callbacks[answer.callback];
			if (answer.docGuid !== guid || !callback) return;
			delete callbacks[answer.callback];
			callback(answer.arg);
		};
	};

	welrodex.ScrollManager = {
		// Up and down arrows that scroll the page by most of a screen while it is taller than the view.
		EnableScrollArrows: true,

		// A page laid out wider than the web view is held to the view's width.
		ResizePatch: function (enabled, log) {
			if (!enabled) return;
			$(function () {
				welrodex.ClientCode.Call('GetWebviewInfo', null, function (info) {
					var width = $(window).width();
					if (info.width > 0 && width > info.width) $('body').css('max-width', info.width + 'px');
					if (log) welrodex.ClientCode.Call('Log', 'ResizePatch : window ' + width + ', web view ' + info.width);
				});
			});
		}
	};

	$(function () {
		if (!welrodex.ScrollManager.EnableScrollArrows) return;
		var style = 'position:fixed;right:4px;width:40px;height:40px;font-size:24px;opacity:0.6;display:none;';
		var up = $('<button>&#9650;</button>').attr('style', style + 'top:4px;'),
			down = $('<button>&#9660;</button>').attr('style', style + 'bottom:4px;');
		function step(sign) { $(window).scrollTop($(window).scrollTop() + sign * $(window).height() * 0.8); }
		function update() {
			var top = $(window).scrollTop(), max = $(document).height() - $(window).height();
			up.toggle(top > 0);
			down.toggle(top < max - 1);
		}
		up.click(function () { step(-1); });
		down.click(function () { step(1); });
		$('body').append(up, down);
		$(window).on('scroll resize', update);
		update();
	});
})(welrodex, jQuery);
