// The native bridge: a request is a navigation to evsator:<Command>.<handle>?<JSON, URL-encoded>;
// the native side answers with onExecutionSuccess / onExecutionFailed and raises events with publish.
(function () {
    var pending = {};
    var listeners = {};
    var counter = 0;

    function newHandle() {
        counter = (counter + 1) % 100000000;
        return ('0000000' + counter).slice(-8);
    }

    function settle(handle, outcome, value) {
        var request = pending[handle];
        if (!request) {
            return;
        }
        delete pending[handle];
        request[outcome](value);
    }

    window.NativeBridge = {
        execute: function (command, parameters) {
            return new Promise(function (resolve, reject) {
                var handle = newHandle();
                pending[handle] = { resolve: resolve, reject: reject };
                var url = 'evsator:' + command + '.' + handle;
                if (parameters) {
                    url += '?' + encodeURIComponent(JSON.stringify(parameters));
                }
                window.location.href = url;
            });
        },
        subscribe: function (event, listener) {
            (listeners[event] = listeners[event] || []).push(listener);
        },
        onMessageReceived: function () {
        },
        onExecutionSuccess: function (handle, state) {
            settle(handle, 'resolve', state);
        },
        onExecutionFailed: function (handle, message) {
            settle(handle, 'reject', new Error(message));
        },
        publish: function (event, data) {
            (listeners[event] || []).forEach(function (listener) {
                listener(data);
            });
        }
    };
})();
