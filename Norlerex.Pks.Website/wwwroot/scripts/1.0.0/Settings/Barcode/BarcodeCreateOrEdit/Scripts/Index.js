// Barcode editor: the rule's fields and a reference in which every character but '*' must match.
export function init(rootId, saveUrl, selectableSequences, barcodeId, priority, description, shouldUseSequenceId, recipes, barcodeExample, operatingMode, t) {
    const root = document.getElementById(rootId);
    const reference = Array.from(barcodeExample || '', (_, i) => (recipes || []).find(r => r.CharacterPosition === i)?.ShouldMatchCharacter || '*').join('');
    const options = selectableSequences.map(s => `<option value="${s.value}"${+s.value === shouldUseSequenceId ? ' selected' : ''}>${s.text}</option>`).join('');
    root.innerHTML = `<p>${barcodeId ? t.barcodeHelpTextEdit : t.barcodeHelpTextCreate}</p>
        <label>${t.description} <input id="description"></label>
        <label>${t.priority} <input id="priority" type="number" min="1"></label>
        <label>${t.sequenceToUse} <select id="sequence">${options}</select></label>
        <label>${t.barcodeExample} <input id="example"></label>
        <label>${t.barcodeReference} <input id="reference"></label>
        <button id="sequenceBarcode" type="button" style="display: none;"></button><p id="result"></p>`;
    root.querySelector('#description').value = description || '';
    root.querySelector('#priority').value = priority;
    root.querySelector('#example').value = barcodeExample || '';
    root.querySelector('#reference').value = reference;
    root.querySelector('#sequenceBarcode').onclick = async () => {
        const ref = root.querySelector('#reference').value;
        const entry = {
            BarcodeId: barcodeId, Description: root.querySelector('#description').value, Priority: +root.querySelector('#priority').value,
            ShouldUseSequenceId: +root.querySelector('#sequence').value, BarcodeExample: root.querySelector('#example').value,
            Recipes: Array.from(ref).map((c, i) => ({ CharacterPosition: i, ShouldMatchCharacter: c })).filter(r => r.ShouldMatchCharacter !== '*')
        };
        const response = await fetch(saveUrl, { method: 'POST', headers: { 'Content-Type': 'application/json' }, body: JSON.stringify(entry) });
        const answer = await response.json();
        root.querySelector('#result').textContent = answer.Success ? t.successfullyUpdatedData : answer.Message;
        if (answer.Success) barcodeId = answer.EntryId;
    };
}
