// The browser side of NorviRen.Components.WebAssembly: the functions its components call through
// IJSRuntime, and the calls back into .NET ([JSInvokable] members of NorviRenMainLayout and
// MDCompDataGrid). Include it in the host page: <script src="_content/NorviRen.Components.WebAssembly/norviren.js"></script>
(function () {
    var assembly = "NorviRen.Components.WebAssembly";
    var layoutRef = null;
    var timeoutHandle = null;

    function onResize() {
        if (layoutRef) layoutRef.invokeMethodAsync("OnResize", window.innerWidth, window.innerHeight);
    }

    // Ctrl+S, Ctrl+Z and Ctrl+Y run the view's Save, Undo and Redo state actions.
    var shortcuts = { s: "Save", z: "Undo", y: "Redo" };

    function selectedCellsText(grid) {
        var rows = [];
        grid.querySelectorAll("tr").forEach(function (tr) {
            var cells = Array.prototype.filter.call(tr.querySelectorAll(".cellselected"), function () { return true; });
            if (cells.length > 0) rows.push(cells.map(function (c) { return c.innerText; }).join("\t"));
        });
        return rows.join("\r\n");
    }

    function onKeyDown(e) {
        if (!(e.ctrlKey || e.metaKey)) return;
        var key = e.key.toLowerCase();
        var grid = e.target.closest ? e.target.closest(".tk-data-table__content") : null;
        if (grid && key === "a") {
            DotNet.invokeMethodAsync(assembly, "SelectAll", grid.id || "");
            return;
        }
        if (grid && key === "c") {
            var text = selectedCellsText(grid);
            if (text) DotNet.invokeMethodAsync(assembly, "CellsToClip", grid.id || "", text);
            else DotNet.invokeMethodAsync(assembly, "RowsToClip", grid.id || "");
            return;
        }
        if (layoutRef && shortcuts[key]) {
            e.preventDefault();
            layoutRef.invokeMethodAsync("OnShortcutKey", shortcuts[key]);
        }
    }

    window.getDimensions = function () {
        return { width: window.innerWidth, height: window.innerHeight };
    };
    window.registerViewportChangeCallback = function (dotnetRef) {
        window.unRegisterViewportChangeCallback();
        layoutRef = dotnetRef;
        window.addEventListener("resize", onResize);
        document.addEventListener("keydown", onKeyDown, true);
    };
    window.unRegisterViewportChangeCallback = function () {
        window.removeEventListener("resize", onResize);
        document.removeEventListener("keydown", onKeyDown, true);
        if (timeoutHandle) clearTimeout(timeoutHandle);
        timeoutHandle = null;
        layoutRef = null;
    };
    window.SetupTimeoutTimerToCheckIn1Minute = function () {
        if (timeoutHandle) clearTimeout(timeoutHandle);
        timeoutHandle = setTimeout(function () {
            timeoutHandle = null;
            if (layoutRef) layoutRef.invokeMethodAsync("OnTimeout");
        }, 60000);
    };
    window.CopyToClipbookNorviRen = function (text) {
        return navigator.clipboard.writeText(text);
    };
    window.PossibleExcelPluginActionNorviRenTakeFromClip = function () {
        return navigator.clipboard.readText().then(function (text) {
            if (text) return DotNet.invokeMethodAsync(assembly, "ExcelPluginDataSend", text);
        });
    };
    // Resolves to [longitude, latitude].
    window.getCurrentPositionNorviRen = function () {
        return new Promise(function (resolve, reject) {
            navigator.geolocation.getCurrentPosition(function (p) {
                resolve([p.coords.longitude, p.coords.latitude]);
            }, function (err) { reject(err.message); });
        });
    };
    window.selectAllTextInElementNorviRen = function (element) {
        if (element && element.select) element.select();
    };
    window.getCssVarNorviRen = function (name) {
        return getComputedStyle(document.documentElement).getPropertyValue(name).trim();
    };
    window.setCssVarNorviRen = function (name, value) {
        document.documentElement.style.setProperty(name, value);
    };
    // An empty id takes the focus away, so the focused input commits its value first.
    window.setElementFocusNorviRen = function (id) {
        if (!id) {
            if (document.activeElement && document.activeElement.blur) document.activeElement.blur();
            return;
        }
        var element = document.getElementById(id);
        if (element) element.focus();
    };
    window.getBoundingClientRectNorviRen = function (id) {
        var element = document.getElementById(id);
        return element ? element.getBoundingClientRect() : null;
    };
    window.NorviRenCellSelectClear = function (element) {
        if (!element) return;
        element.querySelectorAll(".cellselected").forEach(function (c) { c.classList.remove("cellselected"); });
    };

    // Design-time rendering: the page's layout grid size and name, and its widgets made draggable.
    window.norviRenDesign = { columns: 0, rows: 0, page: "" };
    window.InitRebelMove = function () {
        document.querySelectorAll("#vmSection .tk-component").forEach(function (c) { c.setAttribute("draggable", "true"); });
    };
    window.InitMoveGridDropTargets = function (columns, rows) {
        window.norviRenDesign.columns = columns;
        window.norviRenDesign.rows = rows;
    };
    window.InitMovePlacingContainersDropTargets = function () {
        document.querySelectorAll("#vmSection [IsPlacingContainer]").forEach(function (c) { c.classList.add("tk-drop-target"); });
    };
    window.switchedPage = function (name) {
        window.norviRenDesign.page = name;
    };
})();
