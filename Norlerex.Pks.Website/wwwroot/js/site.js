// Loads the page scripts as ES modules, where the pages ask System.import for them.
window.System = { import: url => import(url) };

// The save buttons in the breadcrumb submit the page's form.
function submitForm() { document.querySelector('main form').submit(); }
