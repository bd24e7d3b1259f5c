<?xml version="1.0" encoding="utf-8"?>
<!-- Detailed report as HTML: descriptions with their tables, then each load case's chapters, sections and
     paragraphs, coloured by status. The markup inside a paragraph's text (sub, sup, img, MathML), which
     DocumentReport unescapes when MathML is supported, is copied through.
     Input: the XML that AstDocReport.DocumentReport writes. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes" doctype-public="-//W3C//DTD HTML 4.01 Transitional//EN" doctype-system="http://www.w3.org/TR/html4/loose.dtd"/>

  <xsl:template match="/DocumentReport">
    <html>
      <head>
        <title><xsl:value-of select="Name"/></title>
        <style type="text/css">
          body { font-family: Arial, sans-serif; font-size: 11pt; }
          h1, h2.subtitle { text-align: center; }
          table { border-collapse: collapse; margin: 0.5em auto; }
          td, th { border: 1px solid black; padding: 2px 6px; }
          th { font-weight: bold; font-style: italic; }
          .s1 { color: green; font-weight: bold; font-style: italic; }
          .s2 { color: red; font-weight: bold; font-style: italic; }
          .s3 { color: orange; font-weight: bold; font-style: italic; }
          .s4 { font-weight: bold; }
          .s6 { font-weight: bold; }
          h3.subsection { color: blue; font-size: 11pt; font-weight: normal; }
        </style>
      </head>
      <body>
        <h1><xsl:value-of select="Name"/></h1>
        <xsl:if test="normalize-space(SubTitle)">
          <h2 class="subtitle"><xsl:value-of select="SubTitle"/></h2>
        </xsl:if>
        <xsl:apply-templates select="Description"/>
        <xsl:apply-templates select="LoadCase"/>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="Description">
    <h2><xsl:value-of select="Name"/></h2>
    <xsl:apply-templates select="Paragraph | SubSection | DocumentTable"/>
  </xsl:template>

  <xsl:template match="LoadCase">
    <h2><xsl:value-of select="Name"/></h2>
    <xsl:apply-templates select="Chapter"/>
  </xsl:template>

  <xsl:template match="Chapter">
    <h2><xsl:value-of select="Name"/></h2>
    <xsl:apply-templates select="Section"/>
  </xsl:template>

  <xsl:template match="Section">
    <h3><xsl:value-of select="Name"/></h3>
    <xsl:apply-templates select="Paragraph | SubSection"/>
  </xsl:template>

  <xsl:template match="SubSection">
    <h3 class="subsection"><xsl:value-of select="Name"/></h3>
    <xsl:apply-templates select="Paragraph"/>
  </xsl:template>

  <xsl:template match="Paragraph">
    <p class="s{@ParagraphStatus}"><xsl:apply-templates select="Text/node()" mode="text"/></p>
  </xsl:template>

  <!-- The wrappers DocumentReport puts around pictures and formulas are dropped, their content kept. -->
  <xsl:template match="MathMl | MathMI" mode="text">
    <xsl:apply-templates select="node()" mode="text"/>
  </xsl:template>

  <xsl:template match="*" mode="text">
    <xsl:element name="{local-name()}" namespace="{namespace-uri()}">
      <xsl:copy-of select="@*"/>
      <xsl:apply-templates select="node()" mode="text"/>
    </xsl:element>
  </xsl:template>

  <xsl:template match="text()" mode="text">
    <xsl:value-of select="."/>
  </xsl:template>

  <xsl:template match="DocumentTable">
    <xsl:if test="normalize-space(Name)">
      <h3 class="subsection"><xsl:value-of select="Name"/></h3>
    </xsl:if>
    <table width="{Width}" align="{Align}">
      <xsl:for-each select="Row">
        <tr>
          <xsl:for-each select="Column">
            <xsl:choose>
              <xsl:when test="count(../preceding-sibling::Row) = 0">
                <th align="{Align}"><xsl:apply-templates select="Text/node()" mode="text"/></th>
              </xsl:when>
              <xsl:otherwise>
                <td align="{Align}"><xsl:apply-templates select="Text/node()" mode="text"/></td>
              </xsl:otherwise>
            </xsl:choose>
          </xsl:for-each>
        </tr>
      </xsl:for-each>
    </table>
  </xsl:template>
</xsl:stylesheet>
