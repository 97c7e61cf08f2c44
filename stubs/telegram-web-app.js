// Stand-in for the chat app's WebApp script, which the chat app hands the mini app page and which
// cannot be had here. initData is read from the "#tgWebAppData=" part of the page's address, as the
// chat app passes it; close() marks the app as closed on the page.
(function () {
    const hash = new URLSearchParams(window.location.hash.slice(1));
    const webApp = {
        initData: hash.get("tgWebAppData") || "",
        isExpanded: false,
        isClosed: false,
        ready: () => { },
        expand: () => { webApp.isExpanded = true; },
        close: () => {
            webApp.isClosed = true;
            document.body.dataset.tgClosed = "true";
        }
    };
    window.Telegram = { WebApp: webApp };
})();
