// Plain page behaviour: grids that read their rows from the server, forms sent as JSON or in the
// background, and panels loaded from another action.
// The site's submit links (AuthorizedSubmitButtonFor) call this.
function submitForm() {
    event.preventDefault();
    event.target.closest('form').requestSubmit();
}

function post(form, body, json) {
    return fetch(form.action, { method: 'POST', body: body, headers: json ? { 'Content-Type': 'application/json' } : {} });
}

document.querySelectorAll('[data-role=grid]').forEach(function (grid) {
    var url = grid.dataset.readUrl, size = grid.dataset.pageSize || 0, page = 1, sort = '';
    var fields = Array.from(grid.querySelectorAll('th')).map(function (th) { return th.dataset.field; });
    var template = grid.dataset.toolbar && document.getElementById(grid.dataset.toolbar);
    if (template) {
        grid.prepend(template.content.cloneNode(true));
        var search = grid.querySelector('input[type=search]');
        if (search) search.oninput = function () {
            grid.querySelectorAll('tbody tr').forEach(function (row) { row.hidden = !row.textContent.toLowerCase().includes(search.value.toLowerCase()); });
        };
    }
    if (!url) return;
    var pager = document.createElement('div');
    grid.append(pager);
    function load() {
        fetch(url + '?page=' + page + '&pageSize=' + size + '&sort=' + sort, { method: 'POST' }).then(function (r) { return r.json(); }).then(function (result) {
            grid.querySelector('tbody').innerHTML = '';
            result.Data.forEach(function (row) {
                var tr = grid.querySelector('tbody').insertRow();
                fields.forEach(function (field) {
                    var value = row[field] == null ? '' : String(row[field]), cell = tr.insertCell();
                    if (value.startsWith('http')) { var a = document.createElement('a'); a.href = a.textContent = value; cell.append(a); } else cell.textContent = value;
                });
            });
            var pages = size > 0 ? Math.max(1, Math.ceil(result.Total / size)) : 1;
            pager.innerHTML = '';
            for (var i = 1; i <= pages; i++) {
                var b = document.createElement('button');
                b.textContent = i; b.disabled = i === page;
                b.onclick = (function (p) { return function () { page = p; load(); }; })(i);
                pager.append(b);
            }
        });
    }
    if (grid.dataset.sortable) grid.querySelectorAll('th').forEach(function (th) {
        th.onclick = function () { sort = th.dataset.field + (sort === th.dataset.field + '-asc' ? '-desc' : '-asc'); load(); };
    });
    load();
});

document.addEventListener('submit', function (e) {
    var form = e.target, panel = form.closest('[data-load]');
    if (form.dataset.json !== undefined) {
        e.preventDefault();
        var values = Object.fromEntries(new FormData(form));
        var body = form.dataset.json === 'value' ? JSON.stringify(Object.values(values)[0]) : JSON.stringify(values);
        post(form, body, true).then(function (r) { return r.json(); }).then(function (answer) {
            if (answer.success && typeof answer.result === 'string' && answer.result.startsWith('/')) location = answer.result;
            else form.nextElementSibling.textContent = JSON.stringify(answer, null, 2);
        });
    } else if (form.dataset.target || panel) {
        e.preventDefault();
        post(form, new FormData(form)).then(function (r) { return r.text(); }).then(function (text) {
            if (panel && !text) location = panel.dataset.done;
            else (panel || document.getElementById(form.dataset.target)).innerHTML = text || 'OK';
        });
    }
});

document.querySelectorAll('[data-load]').forEach(function (panel) {
    fetch(panel.dataset.load).then(function (r) { return r.text(); }).then(function (html) { panel.innerHTML = html; });
});
