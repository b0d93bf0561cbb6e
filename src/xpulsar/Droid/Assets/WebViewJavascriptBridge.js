// The bridge between an HTML document and the app. The app injects this file after each page load,
// after the renderer's NativeFunc(action, data, callback), which posts {a, d, c} to Xamarin.call.
//   page -> app:  WebViewJavascriptBridge.send(request, responseCallback)
//                 request = { type, object, fieldName, data, args }; the app answers with
//                 { type: type + "Response" (or "error"), object, fieldName, data }.
//                 callHandler(type, data, responseCallback) is send({ type: type, data: data }, ...).
//   app -> page:  WebViewJavascriptBridge._handleMessageFromNative(json) with { handlerName, data }
//                 calls the handler registered under handlerName, else the init() message handler.
(function () {
    if (window.WebViewJavascriptBridge) {
        return;
    }

    var handlers = {};
    var messageHandler = null;
    var receiveQueue = [];

    function send(request, responseCallback) {
        var message = { action: "JSRequest", data: request };
        NativeFunc("JSRequest", message, function (response) {
            if (typeof responseCallback === "function") {
                responseCallback(response);
            }
        });
    }

    function callHandler(handlerName, data, responseCallback) {
        send({ type: handlerName, data: data }, responseCallback);
    }

    function registerHandler(handlerName, handler) {
        handlers[handlerName] = handler;
    }

    function init(handler) {
        messageHandler = handler;
        var queued = receiveQueue;
        receiveQueue = null;
        for (var i = 0; i < queued.length; i++) {
            dispatch(queued[i]);
        }
    }

    function dispatch(message) {
        var handler = handlers[message.handlerName] || messageHandler;
        if (typeof handler === "function") {
            handler(message.data, function () {});
        }
    }

    function _handleMessageFromNative(messageJSON) {
        var message = typeof messageJSON === "string" ? JSON.parse(messageJSON) : messageJSON;
        if (receiveQueue && !handlers[message.handlerName]) {
            receiveQueue.push(message);
        } else {
            dispatch(message);
        }
    }

    window.WebViewJavascriptBridge = {
        init: init,
        send: send,
        callHandler: callHandler,
        registerHandler: registerHandler,
        _handleMessageFromNative: _handleMessageFromNative
    };

    var readyEvent = document.createEvent("Events");
    readyEvent.initEvent("WebViewJavascriptBridgeReady", false, false);
    readyEvent.bridge = window.WebViewJavascriptBridge;
    document.dispatchEvent(readyEvent);
})();
